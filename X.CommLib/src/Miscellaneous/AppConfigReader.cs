/*
 * Reads appSettings and connection strings from a System.Configuration Configuration. That
 * Configuration is opened either for the running program or for a named ".config" file whose
 * program file exists beside it. All typed getters funnel into GetAppValue, which looks the key up
 * under SyncRoot and turns the text into the wanted type, falling back to the default when the key
 * is missing or the text will not parse. Refresh swaps in a newly loaded Configuration from the
 * same file path, and AppConfigWriter changes the same object and saves it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Configuration;
using X.CommLib.Properties;

namespace X.CommLib.Miscellaneous
{
    /// <summary>
    /// App读取操作类
    /// </summary>
    public class AppConfigReader
    {
        /// <summary>
        /// 当前使用的配置
        /// </summary>
        protected Configuration Configuration;
        /// <summary>
        /// 取得全部的键名
        /// </summary>
        public string[] AllKeys
        {
            get
            {
                // Read through the current Configuration each time, so after Refresh it lists the
                // reloaded keys.
                return AppSettings.AllKeys;
            }
        }
        /// <summary>
        /// 获取配置项目集
        /// </summary>
        protected KeyValueConfigurationCollection AppSettings
        {
            get
            {
                // Only the appSettings section; connection strings are read separately in
                // GetConnectionString.
                return Configuration.AppSettings.Settings;
            }
        }
        /// <summary>
        /// 创建 App 读取器
        /// </summary>
        /// <param name="appFile">带后缀的文件名，或者其全路径</param>
        public AppConfigReader(string appFile)
                : this(LoadConfiguration(appFile))
        { }
        /// <summary>
        /// 创建 App 读取器
        /// </summary>
        public AppConfigReader()
                : this(LoadCurrentConfiguration())
        { }

        /// <summary>
        /// 内部锁
        /// </summary>
        protected readonly object SyncRoot = new object();
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="configuration"></param>
        protected AppConfigReader(Configuration configuration)
        {
            // Every read here and every write in AppConfigWriter goes through this Configuration;
            // only Refresh replaces it, with the file as it is on disk.
            Configuration = configuration;
        }
        #region public static methods

        /// <summary>
        /// 获取当前测属性调用方法名
        /// <para>取此调用方的属性get时，务推使用此方法进行</para>
        /// </summary>
        /// <param name="calltype">调用类型，get or set</param>
        /// <param name="index">当前索引</param>
        /// <returns></returns>
        [Obsolete("用在属性中会因为 inline 而导致无法正常工作", true)]
        public static string GetCallPropertyName(string calltype, int index = 2)
        {
            // Frame 0 is this method and frame 1 its caller, so the default index 2 names the
            // caller's caller. With the Obsolete error flag set, any call to it fails to compile.
            var frame = new StackTrace();
            if (index >= frame.FrameCount)
            {
                throw new ArgumentException(string.Format("当前索引 {0}已经超出最大调用堆栈索引 {1}",
                                                          index, frame.FrameCount), "index");
            }
            var stackFrame = frame.GetFrame(index);
            var method = stackFrame.GetMethod();
            string result = method.Name;
            // Both "get_" and "set_" are four characters, so "get_Timeout" yields "Timeout".
            const int propertyPrefixSize = 4;
            // Any calltype other than "get" or "set" throws, as does a caller name lacking the
            // matching prefix.
            switch (calltype)
            {
                case "get":
                    if (!result.StartsWith("get_"))
                    {
                        throw new ArgumentException(string.Format(Resources.AppConfigReader_GetCallPropertyName_AllowGetPropertyOnly, result));
                    }
                    break;
                case "set":
                    if (!result.StartsWith("set_"))
                    {
                        throw new ArgumentException(string.Format(Resources.AppConfigReader_GetCallPropertyName_AllowSetPropertyOnly, result));
                    }
                    break;
                default:
                    throw new ArgumentException(string.Format(Resources.AppConfigReader_GetCallPropertyName_AllowGetOrSetPropertyOnly, calltype), "calltype");
            }
            return result.Substring(propertyPrefixSize);
        }

        /// <summary>
        /// 取策配置文件
        /// <para>文件名格式为 "AppName.exe.config"，扩展名必须为 ".config"</para>
        /// <para>去掉 ".config" 后的同名程序文件必须存在，然后打开该程序对应的配置</para>
        /// </summary>
        /// <param name="appFile">带后缀的文件名，或者其全路径，如果为空，则只返回当前的配置文件</param>
        /// <returns>返回对应的配置文件</returns>
        public static Configuration LoadConfiguration(string appFile = null)
        {
            // A null path opens the running program's own configuration, the same as the
            // parameterless constructor.
            if (appFile == null)
            {
                return LoadCurrentConfiguration();
            }

            // 加载源文件 全路径
            appFile = LoadAppFileFullPath(appFile);

            // 取文件扩展名
            var extension = Path.GetExtension(appFile);
            // The comparison ignores case, so "App.EXE.CONFIG" passes; any other extension throws
            // before the disk is touched.
            if (string.Compare(extension, ".config", StringComparison.OrdinalIgnoreCase) != 0)
            {
                throw new NotSupportedException(Resources.AppConfigReader_LoadConfiguration_ExtensionMostBeConfig);
            }

            // 取文件所在目录
            var appFileFullDir = Path.GetDirectoryName(appFile);

            // 取文件名，用于加载时打开
            var appName = Path.GetFileNameWithoutExtension(appFile);
            // For "C:\dir\App.exe.config" this gives "App.exe", and mapFileName below becomes
            // "C:\dir\App.exe".
            if (string.IsNullOrEmpty(appName))
            {
                throw new ApplicationException(Resources.AppConfigReader_LoadConfiguration_PleaseEnterValidFileName);
            }
            // 组合文件名
            var mapFileName = string.IsNullOrEmpty(appFileFullDir)
                ? appName
                : Path.Combine(appFileFullDir, appName);

            // OpenExeConfiguration takes the program path and opens that path plus ".config", so
            // the program file itself has to exist.
            if (!File.Exists(mapFileName))
            {
                throw new FileNotFoundException(Resources.AppConfigReader_LoadConfiguration_MustWantSameFileWithName, mapFileName);
            }
            return ConfigurationManager.OpenExeConfiguration(mapFileName);
        }
        #endregion

        #region 取(GetAppXXX系列)方法

        /// <summary>
        /// 从当前的程序配置中获取指定的值
        /// </summary>
        /// <param name="keyName">键名</param>
        /// <param name="defValue">不存在时返回的默认值</param>
        /// <returns>指定的值，不存在时返回默认值</returns>
        public bool GetAppBool(string keyName, bool defValue = false)
        {
            // A missing key and a value bool.TryParse rejects, such as "1" or "yes", both give
            // defValue; "True" and "false" parse in any letter case.
            return GetAppValue(keyName, input =>
            {
                bool value;
                return bool.TryParse(input, out value) ? value : defValue;
            }, defValue);
        }
        /// <summary>
        /// 从当前的程序配置中获取指定的值
        /// </summary>
        /// <param name="keyName">键名</param>
        /// <param name="defValue">不存在时返回的默认值</param>
        /// <returns>指定的值，不存在时返回默认值</returns>
        public double GetAppDouble(string keyName, double defValue)
        {
            // Parsed with the current culture, so "1.5" and "1,5" can read differently on
            // different machines.
            return GetAppValue(keyName, input =>
            {
                double value;
                return double.TryParse(input, out value) ? value : defValue;
            }, defValue);
        }
        /// <summary>
        /// 从当前的程序配置中获取指定的值
        /// </summary>
        /// <param name="keyName">键名</param>
        /// <param name="defValue">不存在时返回的默认值</param>
        /// <returns>指定的值，不存在时返回默认值</returns>
        public int GetAppInt(string keyName, int defValue)
        {
            return GetAppValue(keyName, input =>
            {
                int value;
                return int.TryParse(input, out value) ? value : defValue;
            }, defValue);
        }
        /// <summary>
        /// 从当前的程序配置中获取指定的值
        /// </summary>
        /// <param name="keyName">键名</param>
        /// <param name="defValue">不存在时返回的默认值</param>
        /// <returns>指定的值，不存在时返回默认值</returns>
        public string GetAppString(string keyName, string defValue = "")
        {
            // A key that exists returns its text as it is, even when empty; only a missing key
            // gives defValue.
            return GetAppValue(keyName, input => input, defValue);
        }
        /// <summary>
        /// 从当前的程序配置中获取指定的值（以秒为单位）
        /// </summary>
        /// <param name="keyName">键名</param>
        /// <param name="defValue">不存在时返回的默认值</param>
        /// <returns>指定的值，不存在时返回默认值</returns>
        public TimeSpan GetAppTimSpan(string keyName, TimeSpan defValue)
        {
            // The value is read as seconds: "2.5" gives 2.5 seconds, and a default of one minute
            // is passed down as 60.
            return TimeSpan.FromSeconds(GetAppDouble(keyName, defValue.TotalSeconds));
        }
        /// <summary>
        /// 从当前的程序配置中获取指定的值
        /// </summary>
        /// <param name="keyName">键名</param>
        /// <param name="defValue">不存在时返回的默认值</param>
        /// <returns>指定的值，不存在时返回默认值</returns>
        public uint GetAppUint(string keyName, uint defValue)
        {
            // Negative or out-of-range text such as "-1" fails uint.TryParse and gives defValue.
            return GetAppValue(keyName, input =>
            {
                uint value;
                return uint.TryParse(input, out value) ? value : defValue;
            }, defValue);
        }
        /// <summary>
        /// 从当前的程序配置中获取指定的值
        /// </summary>
        /// <param name="keyName">键名</param>
        /// <param name="converter">值转换器</param>
        /// <param name="defValue">不存在时返回的默认值</param>
        /// <typeparam name="T">返回的数据类型</typeparam>
        /// <returns>指定的值，不存在时返回默认值</returns>
        /// <example>简易测试代码
        ///     GetAppValue("line", input =>
        ///         {
        ///             uint value;
        ///             return uint.TryParse(input, out value) ? value : defValue;
        ///         }, defValue);
        /// </example>
        public T GetAppValue<T>(string keyName, Converter<string, T> converter, T defValue = default(T))
        {
            KeyValueConfigurationElement element;
            // The lookup and the converter both run under SyncRoot, so Refresh and the writer's
            // SetAppValue, which take the same lock, wait until the read is done.
            lock (SyncRoot)
            {
                element = AppSettings[keyName];
                return element == null ? defValue : converter(element.Value);
            }
        }
        /// <summary>
        /// 从当前的程序配置中获取指定的值
        /// </summary>
        /// <param name="keyName">键名</param>
        /// <param name="defValue">不存在时返回的默认值</param>
        /// <typeparam name="T">返回的数据类型</typeparam>
        /// <returns>指定的值，不存在时返回默认值</returns>
        public T GetAppValue<T>(string keyName, T defValue = default(T))
        {
            // The converter hands the text and defValue to ObjectDetailOutput.Convert; a missing
            // key never reaches it.
            Converter<string, T> converter = value => ObjectDetailOutput.Convert(value, defValue);

            return GetAppValue(keyName, converter, defValue);
        }
        /// <summary>
        /// 连接字符串取策,未添加默认配置文件
        /// </summary>
        /// <param name="key">键名</param>
        /// <returns>连接字符串</returns>
        public string GetConnectionString(string key)
        {
            // A name absent from connectionStrings gives null rather than an exception.
            var connection = Configuration.ConnectionStrings.ConnectionStrings[key];
            return connection == null ? null : connection.ConnectionString;
        }
        #endregion
        /// <summary>
        /// 刷新程序配置
        /// </summary>
        public void Refresh()
        {
            // RefreshSection makes ConfigurationManager reread appSettings on its next access, and
            // then the reader's own Configuration is replaced by loading FilePath again. That path
            // is absolute and ends in ".config", so it passes LoadConfiguration's checks as long
            // as the program file still exists. Changes not yet saved through AppConfigWriter are
            // dropped.
            ConfigurationManager.RefreshSection("appSettings");
            lock (SyncRoot)
            {
                Configuration = LoadConfiguration(Configuration.FilePath);
            }
        }

        /// <summary>
        /// 删除当前的程序配置中指定的值
        /// </summary>
        /// <param name="keyName">键名</param>
        public void RemoveKey(string keyName)
        {
            lock (SyncRoot)
            {
                // Affects only the in-memory settings; the file changes only when
                // AppConfigWriter.Save runs.
                AppSettings.Remove(keyName);
            }
        }
        #region 公共的非值处理方法
        /// <summary>
        /// 取得指定属性值
        /// <para>取此调用方的属性get时，务推使用此方法进行</para>
        /// </summary>
        /// <param name="defaultValue">默认值</param>
        /// <param name="key">键名，取属性名称</param>
        /// <typeparam name="T">返回的数据类型</typeparam>
        /// <returns>指定的值，不存在时返回默认值</returns>
        protected T InnerGetValue<T>(T defaultValue = default(T), [System.Runtime.CompilerServices.CallerMemberName] string key = null)
        {
            // CallerMemberName fills key with the calling member's name, so a property Timeout
            // whose getter calls this reads the key "Timeout".
            return GetAppValue<T>(key, defaultValue);

        }
        #endregion
        #region private methods

        /// <summary>
        /// Rooted paths are used as given; a relative name is taken against AppPathBase.RunPath.
        /// </summary>
        private static string LoadAppFileFullPath(string appFile)
        {
            // 如果当前的程序配置是完全限定文件名，则返回该文件名
            if (Path.IsPathRooted(appFile))
            {
                return appFile;
            }
            // 把程序运行目录下的配置文件理解为其目录
            var imageFullPathFileName = Path.Combine(AppPathBase.RunPath, appFile);
            // When the combined file is missing, Path.GetFullPath turns the path into a normalized
            // absolute one, resolving segments such as "..", and LoadConfiguration then works on
            // that path.
            if (!File.Exists(imageFullPathFileName))
            {
                // 注意：这里只要是相对目录的文件即可，由于文档规定未使用完全路径的文件会出现奇怪的问题，
                // 因此转换成为了完全限定的路径
                return Path.GetFullPath(imageFullPathFileName);
            }

            return imageFullPathFileName;
        }

        private static Configuration LoadCurrentConfiguration()
        {
            // ConfigurationUserLevel.None opens the configuration of the running executable, not a
            // per-user file.
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }
        #endregion

    }

}
