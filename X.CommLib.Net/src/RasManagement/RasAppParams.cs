/*
 * Fills the inherited dial-up settings from application configuration keys, then validates them.
 * The keys come either from the running application's configuration or from a named file. Both
 * public loaders build an AppConfigReader and pass it to one shared routine, so every key, default
 * and conversion lives in one place. The phonebook key is mapped from text to a RasDialBookType,
 * and an unrecognized value stops loading with an exception before VerifyParams runs.
 */
using X.CommLib.Miscellaneous;

namespace X.CommLib.Net.RasManagement
{
    public class RasAppParams : RasConnectionParams
    {
        private void Test()
        {
            var configPath = @"E:\Develop\MyCodes\CommLib\X.CommLib.Net\RasManagement\App.Config";
            var rasAppParams = new RasAppParams();
            rasAppParams.LoadFromAppSettingFile(configPath);
        }

        /// <summary>
        /// 从应用程序配置中加载自动拨号配置
        /// </summary>
        public void LoadFromAppSetting()
        {
            var appConfigReader = new AppConfigReader();
            LoadFromAppReader(appConfigReader);
        }

        /// <summary>
        /// 从应用程序中配置中加载自动拨号配置
        /// </summary>
        /// <param name="filePath"></param>
        public void LoadFromAppSettingFile(string filePath)
        {
            var appConfigReader = new AppConfigReader(filePath);
            LoadFromAppReader(appConfigReader);
        }

        private void LoadFromAppReader(AppConfigReader reader)
        {
            Enable = reader.GetAppBool("AutoDialEnable", false);
            ConnName = reader.GetAppString("AutoDialEntryName", string.Empty);
            Account = reader.GetAppString("AutoDialAccount", string.Empty);
            Pass = reader.GetAppString("AutoDialPass", string.Empty);
            BookType = ParseRasDialBookType(reader.GetAppString("AutoDialPhoneBookAddress", "auto"));
            AutoCreateEntry = reader.GetAppBool("AutoDialCreateEntry", false);
            // AutoDialOnlineKeepTime is read as a plain number of hours, so a value of 5 gives a
            // five-hour span. The two settings below are read as TimeSpan values instead.
            OnlineTimeSpan = System.TimeSpan.FromHours(reader.GetAppDouble("AutoDialOnlineKeepTime", 5));
            OfflineTimeSpan = reader.GetAppTimSpan("AutoDialOfflineKeepTime", System.TimeSpan.FromSeconds(30));
            ErrorTimeSpan = reader.GetAppTimSpan("AutoDialErrorSleepTime", System.TimeSpan.FromSeconds(30));
            // Validation runs only after every property has been assigned, so it checks the
            // complete set of values.
            VerifyParams();
        }

        private RasDialBookType ParseRasDialBookType(string bookType)
        {
            // Matching ignores case and surrounding whitespace, so ' AllUser ' selects
            // RasDialBookType.AllUser.
            switch (bookType.ToLower().Trim())
            {
                case "auto":
                    return RasDialBookType.Auto;
                case "all":
                    return RasDialBookType.All;
                case "alluser":
                    return RasDialBookType.AllUser;
                case "curuser":
                    return RasDialBookType.CurrentUser;
                default:
                    // Any other text, such as 'user', throws NotSupportedException. Enable,
                    // ConnName, Account and Pass have already been overwritten by then.
                    throw new System.NotSupportedException(System.String.Format("不支持的类型:{0}", bookType));
            }
        }
    }
}
