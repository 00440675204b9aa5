using System;
using System.IO;

namespace LinkSubmitTool
{
    /// <summary>
    /// Each path is rebuilt on every read under the user's roaming application data, and nothing
    /// here creates folders. Example: ApplicationData\SubmitLink\data\db.sqlite.
    /// </summary>
    public static class AppSettings
    {
        public const string AppName = "LinkSubmitTool";

        public static string LogDirecotry
        {
            get
            {
                return Path.Combine(DataDirectory, "log");
            }
        }

        public static string DataFilePath
        {
            get
            {
                return Path.Combine(DataDirectory, "db.sqlite");
            }
        }

        public static string DataDirectory
        {
            get
            {
                return Path.Combine(LightyearDirectory, "data");
            }
        }

        public static string LightyearDirectory
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SubmitLink");
            }
        }


    }
}
