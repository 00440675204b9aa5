using System;
using System.Text;
using X.CommLib.Miscellaneous;

namespace X.CommLib.Net.RasManagement
{

    /// <summary>
    /// 
    /// 这个参数被用于循环拨号的库
    /// 
    /// 
    /// </summary>
    public class RasConnectionParams : RasDialParams
    {
        /// <summary>
        /// 自动创建
        /// </summary>
        /// <value>
        ///   <c>true</c> if [automatic create entry]; otherwise, <c>false</c>.
        /// </value>
        public bool AutoCreateEntry { get; set; }

        #region 构造函数
        /// <summary>
        /// Initializes a new instance of the <see cref="RasConnectionParams" /> class.
        /// </summary>
        /// <param name="connname">连接名.</param>
        /// <param name="onlineTimeSpan">The online time span.</param>
        /// <param name="offlineTimeSpan">The offline time span.</param>
        public RasConnectionParams(string connname, TimeSpan onlineTimeSpan, TimeSpan offlineTimeSpan)
            : this(true)
        {
            // The chained this(true) has already set Enable to true and ErrorTimeSpan to 5
            // minutes. Only the online and offline spans are replaced here.
            this.ConnName = connname;
            this.OnlineTimeSpan = onlineTimeSpan;
            this.OfflineTimeSpan = offlineTimeSpan;
        }
        /// <summary>
        /// 初始化 RasConnectionParams 的新实例
        /// </summary>
        /// <param name="enable">是否开启 拨号</param>
        public RasConnectionParams(bool enable)
        {
            // Defaults for one redial cycle: stay online 1 hour, stay offline 60 seconds, and wait
            // 5 minutes after a failed dial.
            this.Enable = enable;
            this.OnlineTimeSpan = TimeSpan.FromHours(1);
            this.OfflineTimeSpan = TimeSpan.FromSeconds(60);
            this.ErrorTimeSpan = TimeSpan.FromMinutes(5);
        }
        /// <summary>
        /// 初始化 RasConnectionParams 的新实例
        /// </summary>
        public RasConnectionParams()
            : this(true)
        {

        }
        #endregion 构造函数
        /// <summary>
        /// 是否启用拨号
        /// </summary>
        /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
        public bool Enable { get; set; }
        /// <summary>
        /// 上线时长, 超过之后 将自动断线重拨
        /// </summary>
        /// <value>
        /// The online time span.
        /// </value>
        public TimeSpan OnlineTimeSpan { get; set; }
        /// <summary>
        /// 断线时长,隔一段时间自动上线
        /// </summary>
        /// <value>
        /// The offline time span.
        /// </value>
        public TimeSpan OfflineTimeSpan { get; set; }
        /// <summary>
        /// 上线出错时长,指上线不成功,并不是指上线之后的时长
        /// </summary>
        /// <value>
        /// The error time span.
        /// </value>
        public TimeSpan ErrorTimeSpan { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            var result = new StringBuilder();
            result.AppendLine(string.Format("连接名:{0}", this.ConnName));
            result.AppendLine(string.Format("账号:{0}", this.Account));
            result.AppendLine(string.Format("密码:{0}", this.Pass));

            // BookType is shown through its description, not its raw enum value.
            var bookTypeOutput = new ObjectDetailOutput(this.BookType);
            result.AppendLine(string.Format("地址本:{0}", bookTypeOutput.GetDescription()));
            result.AppendLine(string.Format("启用:{0}", this.Enable));
            result.AppendLine(string.Format("自动创建:{0}", this.AutoCreateEntry));
            // TimeSpan prints as hh:mm:ss, so the default reads 01:00:00.
            result.AppendLine(string.Format("在线时长:{0}", this.OnlineTimeSpan));
            result.AppendLine(string.Format("断线时长:{0}", this.OfflineTimeSpan));
            result.AppendLine(string.Format("错误暂停:{0}", this.ErrorTimeSpan));

            return result.ToString();
        }
        /// <summary>
        /// 验证本类中的参数是否合法，失败抛出异常。
        /// </summary>
        protected void VerifyParams()
        {
            // A disabled entry may have no name. A whitespace-only name still passes, because only
            // null and empty are rejected.
            if (this.Enable && string.IsNullOrEmpty(this.ConnName))
            {
                // The exception is NotSupportedException, not ArgumentException, so callers must
                // catch that type.
                throw new NotSupportedException("请定义拨号连接的名称");
            }
        }
    }

}
