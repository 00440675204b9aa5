/*
 * Keeps a SQLite table of work items keyed by link, each with a status, a message and a
 * last-update time. InitDataBase builds or extends the table when the base Load runs. Every other
 * method wraps one SQL statement in a callback that the base class runs inside its lock and a
 * committed transaction. Batch methods pass a sequence to Dapper, which runs the statement once
 * per element and sums the affected rows, so a failure part-way rolls back the whole batch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Dapper;
using X.CommLib.DbTools;

namespace LinkSubmitTool {
    /// <summary>
    /// 表示工作项存储：每个网址一行，网址唯一
    /// </summary>
    public class WorkItemStore : SqliteDataManager {
        /// <summary>
        /// 获取表名
        /// </summary>
        public virtual string TableName {
            // Every statement and InitDataBase read this, so an override moves the whole store to
            // another table at once.
            get { return "WorkItems"; }
        }

        protected override void InitDataBase(SQLiteConnection connection, SQLiteTransaction transaction) {
            var dbTool = new SqliteDbTool();
            // url is unique, not null and also the primary key; status maps to INTEGER, message to
            // TEXT and lastUpdate to DATETIME. On an existing table only the missing columns are
            // added.
            DataColumn[] dataColumns = {
                dbTool.CreateUniqueDataColumn("url", typeof(string), false),
                dbTool.CreateDataColumn("status", typeof(int)),
                dbTool.CreateDataColumn("message", typeof(string)),
                dbTool.CreateDataColumn("lastUpdate", typeof(DateTime))
            };
            dbTool.CreateOrUpdateTable(connection, TableName, dataColumns, new[] { "url" }, transaction);
        }

        /// <summary>
        /// 导入网址列表，返回新增的数目
        /// </summary>
        /// <param name="urls">网址列表，每项一个网址</param>
        /// <returns>新增数目</returns>
        public int ImportUrls(IEnumerable<string> urls) {
            // Blank lines are skipped and each link is trimmed; a link already stored, or repeated
            // in the list, is ignored, so only new links are counted.
            var data = from url in urls
                       where !string.IsNullOrWhiteSpace(url)
                       select new { url = url.Trim() };
            // The query is deferred, so the links are read only inside this callback, under the
            // write lock and transaction.
            Func<SQLiteConnection, SQLiteTransaction, int> func = (connection, transaction) => {
                // Ignored rows count 0, so the summed result is the number of new links: importing
                // "a", " a " and "" into an empty table gives 1.
                string sql = string.Format("INSERT OR IGNORE INTO {0} (url) VALUES (@url);", TableName);
                return connection.Execute(sql, data, transaction);
            };
            return ExecuteConnection(func);
        }

        /// <summary>
        /// 加载全部工作项，按导入的先后排列
        /// </summary>
        public WorkItem[] LoadWorkItems() {
            Func<SQLiteConnection, SQLiteTransaction, WorkItem[]> func = (connection, transaction) => {
                // rowid grows with each insert, so rows come back in import order; Dapper maps the
                // columns to WorkItem properties by name.
                string sql = string.Format("SELECT url, status, message, lastUpdate FROM {0} ORDER BY rowid;", TableName);
                return connection.Query<WorkItem>(sql, null, transaction).ToArray();
            };
            // Takes only the read lock, so loads can run alongside other readers.
            return QueryConnection(func, true);
        }

        /// <summary>
        /// 更新工作项记录：没有的网址新增，已有的更新状态、消息和时间
        /// </summary>
        /// <param name="workItems">工作项记录</param>
        /// <returns></returns>
        public virtual int UpdateWrokItem(WorkItem[] workItems) {
            Func<SQLiteConnection, SQLiteTransaction, int> func = (connection, transaction) => {
                // Parameters come from the WorkItem properties. A new link is inserted; an
                // existing one keeps its row and rowid and has the three fields replaced, so its
                // import position is kept and each item adds one to the count.
                string sql = string.Format("INSERT INTO {0} (url, status, message, lastUpdate) VALUES (@Url, @Status, @Message, @LastUpdate) " +
                                           "ON CONFLICT(url) DO UPDATE SET status=excluded.status, message=excluded.message, lastUpdate=excluded.lastUpdate;", TableName);
                return connection.Execute(sql, workItems, transaction);
            };
            return ExecuteConnection(func);
        }

        /// <summary>
        /// 删除指定网址的工作项
        /// </summary>
        public int DeleteWorkItems(string[] urls) {
            Func<SQLiteConnection, SQLiteTransaction, int> func = (connection, transaction) => {
                string sql = string.Format("DELETE FROM {0} WHERE url=@url;", TableName);
                // Links not in the table delete nothing and add 0 to the returned count.
                return connection.Execute(sql, urls.Select(url => new { url }), transaction);
            };
            return ExecuteConnection(func);
        }

        /// <summary>
        /// 清空全部工作项
        /// </summary>
        public int Clear() {
            Func<SQLiteConnection, SQLiteTransaction, int> func = (connection, transaction) => {
                string sql = string.Format("DELETE FROM {0};", TableName);
                // Returns the number of rows removed; the table itself is kept.
                return connection.Execute(sql, null, transaction);
            };
            return ExecuteConnection(func);
        }
    }
}
