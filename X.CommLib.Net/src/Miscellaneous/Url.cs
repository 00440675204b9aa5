/*
 * Builds and takes apart URLs. CombinFullUrl resolves a path against a base through BuildFullUrl,
 * then appends encoded query pairs and an anchor. ParseQueryString pulls the query out of a full
 * URL or a bare query, and it feeds both the Trace dump and the query comparison.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Web;
using X.CommLib.Net.WebRequestHelper;

namespace X.CommLib.Net.Miscellaneous
{
    /// <summary>
    /// Url 组合与解析
    /// </summary>
    public static class Url
    {
        /// <summary>
        /// 组合 baseUrl、相对路径、查询参数（按 encoding 编码）和锚点，空的部分不加入
        /// </summary>
        public static string CombinFullUrl(string baseUrl, string path, NameValueCollection query, string anchor, Encoding encoding)
        {
            var url = string.IsNullOrEmpty(path) ? baseUrl : BuildFullUrl(baseUrl, path);
            // Each value of a repeated key becomes its own pair, so a=1 and a=2 give "a=1&a=2".
            var pairs = query == null ? new string[0] : query.AllKeys.SelectMany(key => query.GetValues(key),
                (key, value) => $"{HttpUtility.UrlEncode(key, encoding)}={HttpUtility.UrlEncode(value, encoding)}").ToArray();
            if (pairs.Length > 0)
            {
                // A base that already has a query is extended with "&" rather than given a second
                // "?".
                url += (url.Contains("?") ? "&" : "?") + string.Join("&", pairs);
            }
            return string.IsNullOrEmpty(anchor) ? url : $"{url}#{anchor}";
        }

        /// <summary>
        /// 相对 baseUrl 解析 path，如 http://a/b/check.php 与 app.exe 得 http://a/b/app.exe
        /// </summary>
        public static string BuildFullUrl(string baseUrl, string path)
        {
            return new Uri(new Uri(baseUrl), path).ToString();
        }

        /// <summary>
        /// 解析 url（或只有查询部分的字符串）的查询参数
        /// </summary>
        public static NameValueCollection ParseQueryString(string url, Encoding encoding = null)
        {
            var index = url.IndexOf('?');
            // When there is no "?", a string containing "=" such as "a=1&b=2" is taken as the
            // query itself; anything else yields an empty collection.
            var query = index < 0 ? (url.Contains("=") ? url : string.Empty) : url.Substring(index + 1);
            var fragment = query.IndexOf('#');
            // The fragment is cut off first, so "?a=1#top" gives a=1 rather than "1#top".
            return HttpUtility.ParseQueryString(fragment < 0 ? query : query.Substring(0, fragment), encoding ?? Encoding.UTF8);
        }

        /// <summary>
        /// 向 Trace 输出 url 的各部分和查询参数，每行前加 indent
        /// </summary>
        public static void OutputUrlDetail(string url, Encoding encoding, string indent)
        {
            var uri = new Uri(url);
            Trace.WriteLine($"{indent}Host # {uri.Host}");
            Trace.WriteLine($"{indent}Path # {uri.AbsolutePath}");
            var query = ParseQueryString(url, encoding);
            foreach (var key in query.AllKeys)
            {
                // The indexer joins repeated values with commas.
                Trace.WriteLine($"{indent}{key} # {query[key]}");
            }
        }

        /// <summary>
        /// 向 Trace 输出两个查询字符串参数的异同
        /// </summary>
        public static void ShowCompareUrlQuery(string query1, string query2)
        {
            CookiesHelper.ShowCompareDictionary(ToDictionary(ParseQueryString(query1)), ToDictionary(ParseQueryString(query2)));
        }

        private static IDictionary<string, string> ToDictionary(NameValueCollection collection)
        {
            // Values without "=" are stored under a null key, which a dictionary cannot hold, so
            // they are dropped; repeated values stay comma-joined.
            return collection.AllKeys.Where(key => key != null).ToDictionary(key => key, key => collection[key]);
        }
    }
}
