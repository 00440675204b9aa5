/*
 * Holds one shared instance, which the static constructor creates unless the code is running in
 * the designer, so at design time Manager stays null. Settings and the user word store are each
 * built on first use by CreateDataStore, which creates the type and loads it from the same SQLite
 * file in the data folder. The path properties are worked out again on every read, from CommonData
 * and the run directory.
 */
using DevComponents.DotNetBar;
using System;
using System.Data.SQLite;
using System.IO;
using X.CommLib;
using X.CommLib.Ctrl.Forms;
using X.CommLib.LightYear;

namespace KeywordExtractor
{
    /// <summary>
    /// 应用程序管理器
    /// </summary>
    internal class AppManager
    {
        private readonly Lazy<AppSettings> appSettingLazy;
        private readonly Lazy<UserWordStore> userWordStoreLazy;

        static AppManager()
        {
            if (WinFormExtension.IsInDesignMode()) return;

            Manager = new AppManager();
        }

        private AppManager()
        {
            // Lazy with only a factory runs it once even under concurrent first access, so each
            // store is created and loaded only once.
            appSettingLazy = new Lazy<AppSettings>(CreateDataStore<AppSettings>);
            userWordStoreLazy = new Lazy<UserWordStore>(CreateDataStore<UserWordStore>);
        }

        public static AppManager Manager { get; private set; }

        public string DataPath => Path.Combine(CommonData.DataParentFolder, "KeywordExtractor");
        public string DataDasePath => Path.Combine(DataPath ,"wordData.db");
        public string LogDirectoryPath => Path.Combine(DataPath, "Logs");

        public AppSettings AppSettings => appSettingLazy.Value;
        public UserWordStore WordStore => userWordStoreLazy.Value;
        public string LibrayDirectory => Path.Combine(RunDirectory, "KeyLibrary");
        public string RunDirectory => AppPathBase.RunPath;
        public string HistoryPath => Path.Combine(RunDirectory, "History.txt");

        /// <summary>
        /// 获取数据源
        /// </summary>
        private T CreateDataStore<T>() where T : X.CommLib.DbTools.SqliteDataManager
        {
            // Activator.CreateInstance<T> needs a public parameterless constructor, which
            // AppSettings provides.
            var manager =
                Activator.CreateInstance<T>();
            manager.Load(DataDasePath, null);
            return manager;
        }
    }
}
