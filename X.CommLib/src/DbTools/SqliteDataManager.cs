/*
 * Base for stores kept in one SQLite file. Load must run first: it prepares the file and the
 * connection string and lets the derived class create its tables. Every later access goes through
 * RunConnection. It opens a fresh connection per call, runs the callback in a transaction and
 * commits, holding the optional shared reader/writer lock around the whole call.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using X.CommLib.Logs;

namespace X.CommLib.DbTools
{
    /// <summary>
    /// Sqlite 数据库文件的基础管理：Load 打开（必要时创建）数据库，派生类在 InitDataBase 中建表。
    /// 传入 ReaderWriterLockSlim 时，所有访问由它协调（可在多个管理器间共享）。
    /// </summary>
    public abstract class SqliteDataManager : NormalLogginger
    {
        private readonly ReaderWriterLockSlim lockSlim;
        /// <summary>
        /// Set only by Load; until then no call can open a connection.
        /// </summary>
        private string connectionString;

        protected SqliteDataManager(ReaderWriterLockSlim lockSlim = null)
        {
            this.lockSlim = lockSlim;
        }

        /// <summary>
        /// 加载数据库：创建缺少的目录和文件，再在一个事务中调用 InitDataBase
        /// </summary>
        public void Load(string path, string password = null)
        {
            var fullPath = Path.GetFullPath(path);
            var directory = Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
                PostLoggingMessage($"创建数据目录：{directory}");
            }
            if (!File.Exists(fullPath))
            {
                // CreateFile writes an empty database file; the tables come from InitDataBase.
                SQLiteConnection.CreateFile(fullPath);
                PostLoggingMessage($"创建数据库：{fullPath}");
            }
            var builder = new SQLiteConnectionStringBuilder { DataSource = fullPath };
            if (!string.IsNullOrEmpty(password))
            {
                // The password is applied only when given, so an empty string opens the file
                // without one.
                builder.Password = password;
            }
            connectionString = builder.ToString();
            // Table setup runs under the write lock in a single transaction, so a failure leaves
            // no half-built schema.
            ExecuteConnection((connection, transaction) =>
            {
                InitDataBase(connection, transaction);
                return 0;
            });
            PostLoggingMessage($"数据库已加载：{fullPath}");
        }

        /// <summary>
        /// 创建或更新表结构
        /// </summary>
        protected abstract void InitDataBase(SQLiteConnection connection, SQLiteTransaction transaction);

        /// <summary>
        /// 在写锁和事务中执行，成功后提交
        /// </summary>
        public T ExecuteConnection<T>(Func<SQLiteConnection, SQLiteTransaction, T> func)
        {
            return RunConnection(func, false);
        }

        /// <summary>
        /// 查询；readOnly 为 true 时只取读锁
        /// </summary>
        public T QueryConnection<T>(Func<SQLiteConnection, SQLiteTransaction, T> func, bool readOnly = true)
        {
            return RunConnection(func, readOnly);
        }

        private T RunConnection<T>(Func<SQLiteConnection, SQLiteTransaction, T> func, bool readOnly)
        {
            EnterLock(readOnly);
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();
                    using (var transaction = connection.BeginTransaction())
                    {
                        // If func throws, Commit is skipped and disposing the transaction rolls it
                        // back.
                        var result = func(connection, transaction);
                        transaction.Commit();
                        return result;
                    }
                }
            }
            finally
            {
                // Released in finally, so a failing callback never leaves the lock held; the lock
                // is entered before the try, so a failed enter has nothing to release.
                ExitLock(readOnly);
            }
        }

        private void EnterLock(bool readOnly)
        {
            // With no lock supplied, no synchronisation is done here.
            if (lockSlim == null) return;
            if (readOnly) lockSlim.EnterReadLock();
            else lockSlim.EnterWriteLock();
        }

        private void ExitLock(bool readOnly)
        {
            if (lockSlim == null) return;
            if (readOnly) lockSlim.ExitReadLock();
            else lockSlim.ExitWriteLock();
        }
    }
}
