/*
 * Exposes the site token and the keep-submitted-items flag as typed properties over the base
 * setting manager.
 */
using System.Data.SQLite;
using X.CommLib.DbTools;

namespace LinkSubmitTool {
    /// <summary>
    /// 表示设置配置管理
    /// </summary>
    public class SettingStore : SqliteSettingManager {
        /// <summary>
        /// 获取或设置该站点的密钥Token
        /// </summary>
        public string Token {
            // No key is passed, so which setting is read or written is decided inside
            // InnerGetValue and InnerSetValue.
            get { return InnerGetValue(string.Empty); }
            set { InnerSetValue(value); }
        }
        /// <summary>
        /// 获取或设置是否保留已经提交的数据项
        /// </summary>
        public bool KeepSubmitedItem {
            get { return InnerGetValue(true); }
            set { InnerSetValue(value); }
        }
    }
}
