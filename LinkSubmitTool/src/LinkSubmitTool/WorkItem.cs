/*
 * Holds the state of one URL submission, which is its URL, status, message and last update time,
 * as read-write properties over private fields.
 */
using System;

namespace LinkSubmitTool {
    /// <summary>
    /// 表示工作项
    /// </summary>
    public class WorkItem {
        /// <summary>
        /// Null until set; IsSubmited binds this as the url query parameter.
        /// </summary>
        private String mUrl;
        /// <summary>
        /// PostHistoryStore keeps only items whose status is Successful.
        /// </summary>
        private WorkStatus mStatus;
        private String mMessage;
        /// <summary>
        /// DateTime is a value type, so an unset value is DateTime.MinValue.
        /// </summary>
        private DateTime mLastUpdate;
        /// <summary>
        /// 获取或设置URL
        /// </summary>
        public string Url {
            get { return mUrl; }
            set { mUrl = value; }
        }
        /// <summary>
        /// 获取或设置工作状态
        /// </summary>
        public WorkStatus Status {
            get { return mStatus; }
            set { mStatus = value; }
        }

        /// <summary>
        /// 获取或设置工作消息
        /// </summary>
        public string Message {
            get { return mMessage; }
            set { mMessage = value; }
        }
        /// <summary>
        /// 获取或设置工作项最后更新的时间
        /// </summary>
        public DateTime LastUpdate {
            get { return mLastUpdate; }
            set { mLastUpdate = value; }
        }
    }
}
