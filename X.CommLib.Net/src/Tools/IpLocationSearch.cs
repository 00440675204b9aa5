/*
 * Looks up the location of an IP address by passing it to a QQWry object built over a database
 * file. Instances come either from a file path directly or from a path stored in appSettings under
 * a key, which defaults to IpDBPath. The path must name an existing file, or construction throws.
 */
using System;
using System.Configuration;
using System.IO;


namespace X.CommLib.Net.Tools
{
    /// <summary>
    /// IP数据库搜索
    /// </summary>
    public class IpLocationSearch
    {
        /// <summary>
        /// Created once per instance over the given file and used for every lookup made through
        /// that instance.
        /// </summary>
        private readonly QQWry _qq;

        /// <summary>
        /// 通过IP数据库文件的地址构建
        /// </summary>
        /// <param name="ipDbPath"></param>
        public IpLocationSearch(string ipDbPath)
        {
            // A missing path and a missing file are both reported as FileNotFoundException.
            if (string.IsNullOrEmpty(ipDbPath) || !File.Exists(ipDbPath))
            {
                throw new FileNotFoundException("IP数据库文件不存在", ipDbPath);
            }
            _qq = new QQWry(ipDbPath);
        }

        /// <summary>
        /// 通过IP数据库地址构建IPLocationsearch实例
        /// </summary>
        /// <param name="ipDbPath">IP库的数据路径</param>
        /// <returns></returns>
        public static IpLocationSearch CreateSearchByDbPath(string ipDbPath)
        {
            return new IpLocationSearch(ipDbPath);
        }

        /// <summary>
        /// 通过配置的IP数据的Key来构造实例
        /// </summary>
        /// <param name="ipDbKey">配置文件中的IP数据的Key,为空时指定为"IpDBPath"</param>
        /// <returns></returns>
        public static IpLocationSearch CreateSarchByDBKey(string ipDbKey)
        {
            if (string.IsNullOrEmpty(ipDbKey))
            {
                ipDbKey = "IpDBPath";
            }
            var ipdbPath = ConfigurationManager.AppSettings[ipDbKey];
            // A key that is absent from appSettings or set to an empty value raises
            // NotSupportedException, before any file check is made.
            if (string.IsNullOrEmpty(ipdbPath))
            {
                throw new NotSupportedException("没有在配置文件中指定IP数据库路径");
            }
            return CreateSearchByDbPath(ipdbPath);
        }

        /// <summary>
        /// 通过IP数据并且返回IP所在的地理区域组织等信息
        /// </summary>
        /// <param name="ip">要查询的IP</param>
        /// <param name="ipDbKey">配置文件中配置的IP数据库的Key</param>
        /// <returns></returns>
        public static IpLocation GetIPLocation(string ip, string ipDbKey)
        {
            // Each call reads the configuration again and builds a new searcher, and therefore a
            // new QQWry object, for that single lookup.
            return CreateSarchByDBKey(ipDbKey).GetIPLocation(ip);
        }

        /// <summary>
        /// 查询IP地址的所在的地理位置
        /// </summary>
        /// <param name="ip">要查询的IP地址</param>
        /// <returns></returns>
        public IpLocation GetIPLocation(string ip)
        {
            return _qq.SearchIPLocation(ip);
        }
    }
}
