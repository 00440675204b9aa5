/*
 * Keeps a history of submitted work items in the PostHistory table. Writes go through the base
 * store's UpdateWrokItem after dropping unsuccessful items, and IsSubmited checks whether an
 * item's URL already has a row.
 */
using System;
using System.Linq;
using System.Data.SQLite;
using Dapper;

namespace LinkSubmitTool {
    /// <summary>
    /// 表示推送历史存储
    /// </summary>
    public class PostHistoryStore : WorkItemStore {
        /// <summary>
        /// 获取表名
        /// </summary>
        public override string TableName {
            get { return "PostHistory"; }
        }

        /// <summary>
        /// 更新工作项记录
        /// </summary>
        /// <param name="workItems">工作项记录</param>
        /// <returns></returns>
        public override int UpdateWrokItem(WorkItem[] workItems) {
            // Only items whose Status is Successful reach the base update, so failed or pending
            // submissions are never stored.
            workItems = Array.FindAll(workItems, item => item.Status == WorkStatus.Successful);
            return base.UpdateWrokItem(workItems);
        }
        /// <summary>
        /// 查询指定工作项是否已经被提交
        /// </summary>
        /// <param name="workItem"></param>
        /// <returns></returns>
        public bool IsSubmited(WorkItem workItem) {
            Func<SQLiteConnection, SQLiteTransaction, bool> func = (connection, transaction) => {
                string sql = string.Format("SELECT COUNT(*) FROM {0} WHERE  url=@url;", TableName);
                // COUNT returns one row, so the item counts as submitted once any row shares its
                // URL.
                return connection.Query<long>(sql, new {
                    url = workItem.Url
                }, transaction).SingleOrDefault() > 0;
            };
            return QueryConnection(func, true);
        }
    }
}
