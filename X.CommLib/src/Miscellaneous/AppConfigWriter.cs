/*
 * Adds writes to the reader's Configuration: values are added, replaced or removed in memory and
 * reach the file only on Save. SetAppValue turns any object into text, and InnerSetValue lets a
 * property setter store a value under its own name.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace X.CommLib.Miscellaneous
{
    /// <summary>
    /// 针对当前的应用程序的配置提供了更多的写入方法
    /// </summary>
    public class AppConfigWriter : AppConfigReader
    {
        /// <summary>
        /// 新加一个 App 写入器
        /// </summary>
        public AppConfigWriter()
        {

        }

        /// <summary>
        /// 新加一个 App 写入器
        /// </summary>
        /// <param name="appPath">使用制定的配置文件写入</param>
        public AppConfigWriter(string appPath)
            : base(appPath)
        {
        }

        #region Public Methods

        /// <summary>
        /// 删除当前的程序配置中指定的值
        /// </summary>
        /// <param name="keyName">键名</param>
        public void DeleteValue(string keyName)
        {
            AppSettings.Remove(keyName);
        }
        /// <summary>
        /// 保存到文件
        /// </summary>
        public void Save()
        {
            // Writes the in-memory Configuration back to the file it was opened from, e.g.
            // App.exe.config.
            Configuration.Save();
        }

        /// <summary>
        /// 向当前的程序配置添加键值对
        /// </summary>
        /// <param name="keyName">键名</param>
        /// <param name="value">新值</param>
        public void SetAppValue(string keyName, object value)
        {
            // A null value is stored as an empty string and anything else through ToString, so 4
            // becomes "4".
            SetAppValue(keyName, value == null ? string.Empty : value.ToString());
        }
        /// <summary>
        /// 向当前的程序配置添加键值对
        /// </summary>
        /// <param name="keyName">键名</param>
        /// <param name="value">新值</param>
        public void SetAppValue(string keyName, string value)
        {
            // The existence check and the Add or update happen under one lock, so two writers
            // cannot both see the key as missing.
            lock (SyncRoot)
            {
                if (AppSettings[keyName] == null)
                {
                    AppSettings.Add(keyName, value);
                }
                else
                {
                    AppSettings[keyName].Value = value;
                }
            }
        }


        #endregion
        #region 公共设置方法

        /// <summary>
        /// 设置指定属性值
        /// </summary>
        /// <param name="key">键名，取属性名称</param>
        /// <param name="value">值</param>
        protected void InnerSetValue(object value, [CallerMemberName] string key = null)
        {
            // Through CallerMemberName, a setter of property Timeout stores its value under
            // "Timeout".
            SetAppValue(key, value);
        }

        #endregion
        #region 测试

        /// <summary>
        /// 测试项目
        /// </summary>
        static void Test()
        {
            var appPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "AppTest");
            var configPath = string.Format("{0}.config", appPath);
            // 为了测试而创建 AppTest 文件
            try
            {
                // LoadConfiguration requires the program file named without ".config" to exist, so
                // a dummy AppTest is written first.
                File.WriteAllText(appPath, "为了测试而创建");

                var writer = new AppConfigWriter(configPath);

                writer.SetAppValue("testString", "我是测试字符串");

                // Each call replaces the value, so "test" ends up as "4".
                writer.SetAppValue("test", 1);
                writer.SetAppValue("test", 2);
                writer.SetAppValue("test", 3);
                writer.SetAppValue("test", 4);

                writer.SetAppValue("test2", 21);
                writer.SetAppValue("test2", 22);
                writer.SetAppValue("test2", 23);

                // test2 is removed before Save, so it never reaches the file.
                writer.DeleteValue("test2");

                writer.Save();
            }
            finally
            {
                // Only the dummy program file is deleted; the saved AppTest.config stays on the
                // Desktop.
                if (File.Exists(appPath))
                {
                    File.Delete(appPath);
                }
            }
        }
        #endregion
    }
}
