/*
 * Typed settings kept through SqliteSettingManager, where each property reads and writes its own
 * key and gets a default when the key is absent. TaskNumber treats a stored value of zero or less
 * as unset and then works out a value without saving it.
 */
namespace KeywordExtractor
{
    using System;
    using X.CommLib.Ctrl;
    using X.CommLib.DbTools;
    using X.CommLib.Miscellaneous;

    /// <summary>
    /// 项目设置
    /// </summary>
    /// <seealso cref="X.CommLib.DbTools.SqliteSettingManager" />
    public class AppSettings : SqliteSettingManager
    {
        public AppSettings() : base(null)
        {
        }

        /// <summary>
        /// 是否进行词语分割补全
        /// </summary>
        public bool SplitWord
        {
            get { return this.InnerGetValue(false, "SplitWord"); }
            set { InnerSetValue(value, "SplitWord"); }
        }

        /// <summary>
        /// 数据文件夹
        /// </summary>
        public string DataDirectory
        {
            get => this.InnerGetValue(string.Empty, "DataDirectory");
            set => InnerSetValue(value, "DataDirectory");
        }

        /// <summary>
        /// 并行任务数
        /// </summary>
        public int TaskNumber
        {
            get
            {
                var value = this.InnerGetValue(0, "TaskNumber");
                if (value > 0) return value;
                try
                {
                    // Twice the core count, capped at 20: 4 cores give 8, while 12 cores give 24,
                    // which is capped to 20.
                    return Math.Min(GetSystemInfo.GetProcessCoreCount() * 2, 20);
                }
                catch
                {
                    // Used if the core count can't be read.
                    return 5;
                }
            }
            set => InnerSetValue(value, "TaskNumber");
        }
    }
}
