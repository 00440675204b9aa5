/*
 * Static helpers for running database work, marked obsolete. The schema and lookup methods each
 * create a new DbHelper and forward to it. The RunSql and RunSqlCommand overloads build on each
 * other. The factory overloads take a lock and an opened connection from a
 * DataBaseLockedConnectionFactory. The connection overloads open the connection only if needed and
 * wrap the callback in an optional transaction that commits on success and rolls back on any
 * exception. They close the connection again only if they opened it.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Data.Common;
using X.CommLib.DataBase.DataBaseLockers;
using X.CommLib.DbTools;

namespace X.CommLib.DataBase
{
    /// <summary>
	/// 用来抽象出不同数据库的不同SQL，值得进一步封装
	/// </summary>
    [Obsolete("不推荐使用，请使用DbTools下相关函数")]
	public static class DataBaseTools
	{
	    /// <summary>
	    /// 是否需要打开数据库连接
	    /// </summary>
	    public static bool NeedOpenConnection(IDbConnection connection)
	    {
	        // A new DbHelper per call; these forwarding methods keep no state between calls.
	        DbHelper helper = new DbHelper();
	        return helper.NeedOpenConnection(connection);
	    }

	    /// <summary>
	    /// 是否需要打开数据库连接
	    /// </summary>
	    public static bool NeedOpenConnection(ConnectionState connectionState)
	    {
	        DbHelper helper = new DbHelper();
	        return helper.NeedOpenConnection(connectionState);
	    }

		/// <summary>
		/// 按序返回TABLE中的字段信息
		/// </summary>
		public static TableColumnInfo[] GetTableColumnInfos(DbConnection conn,string tableName)
	    {
	        DbHelper helper = new DbHelper();
	        return helper.GetTableColumnInfos(conn, tableName);
	    }

		/// <summary>
		/// 检查列是否存在
		/// </summary>
		public static  bool UserColumnIsExist(DbConnection conn, string tableName, string columnName)
		{
		    DbHelper helper = new DbHelper();
		    return helper.UserColumnIsExist(conn, tableName, columnName);
		}


		/// <summary>
		/// 返回用户数据表名集合,由于Sqlite内部有一些数据表，需要过滤掉
		/// </summary>
		public static string[] GetUserTableNames(DbConnection conn)
	    {
	        DbHelper helper = new DbHelper();
	        return helper.GetUserTableNames(conn);
	    }

		/// <summary>
		/// https://msdn.microsoft.com/zh-cn/library/system.data.odbc.odbcconnection.getschema(v=vs.110)
		/// sqlite展示的Tableschema有误
		/// </summary>
		public static bool UserTableIsExist(DbConnection conn, string tableName)
		{
		    DbHelper helper = new DbHelper();
		    return helper.UserTableIsExist(conn, tableName);
		}

		/// <summary>
		/// 生成索引SQL
		/// </summary>
		public static string GenerateCreateIndexSql(string  idxName, string tableName,params string[] columnNames)
		{
		    DbHelper helper = new DbHelper();
		    // Passes true for DbHelper's final argument; callers of this method can't change it.
		    return helper.GenerateCreateIndexSql(idxName, tableName, columnNames, true);
		}

		/// <summary>
		/// 检查索引是否存在
		/// </summary>
		public static bool UserIndexIsExist(DbConnection conn, string indexName)
		{
		    DbHelper helper = new DbHelper();
		    return helper.UserIndexIsExist(conn, indexName);
		}


	    /// <summary>
	    /// 输出数据库Schema
	    /// https://msdn.microsoft.com/zh-cn/library/system.data.odbc.odbcconnection.getschema(v=vs.110)
	    /// sqlite展示的Tableschema有误，需要使用其他方法获取表字段信息
	    /// </summary>
	    public static void OutputDBSchema(DbConnection dbConnection)
	    {
	        DbHelper helper = new DbHelper();
	        helper.ShowDbSchemanInfo(dbConnection);
	    }

	    /// <summary>
	    /// 数据库操作函数
	    /// </summary>
		public static TOut RunSql<TOut,TConnection,TTransaction>(TConnection connection, 
			RunSqlFunc<TOut, TConnection, TTransaction> func, bool needTranscation = true)
			where TConnection : DbConnection where TTransaction : DbTransaction
		{
			// The state before the call decides cleanup. A connection that was already open stays
			// open afterwards; one that wasn't is opened here and closed in finally.
			var conState = connection.State;
			try
			{
				if (conState != ConnectionState.Open)
					connection.Open();
				TTransaction transaction = null;
				if (needTranscation)
				{
					// The transaction from BeginTransaction is cast to TTransaction, so
					// TTransaction must match the provider's transaction type or the cast throws
					// InvalidCastException.
					transaction = (TTransaction) connection.BeginTransaction();
				}
				try
				{
					// Without a transaction, func gets null and its work is not rolled back on
					// failure.
					TOut result = func(connection, transaction);
					if(transaction!=null)
						transaction.Commit();
					return result;
				}
				catch
				{
					// Any exception from func or from Commit triggers a rollback and is rethrown
					// unchanged.
					if (transaction != null)
						transaction.Rollback();
					throw;
				}
			}
			finally
			{
				if (conState != ConnectionState.Open)
					connection.Close();
			}
		}

		/// <summary>
		/// 建立数据连接
		/// </summary>
		public static  TOut RunSql<TOut, TConnection,TTransaction>(
            DataBaseLockedConnectionFactory<TConnection> connection, RunSqlFunc<TOut, TConnection, TTransaction> func, bool readOnly = true, bool needTranscation = true)
			where TConnection : DbConnection where TTransaction : DbTransaction
		{
			// readOnly chooses a reader lock and doesn't restrict what func does. The lock is
			// taken here, before the connection opens, and released by this outer using after the
			// inner using has disposed the connection.
			using (var des = connection.CreateConnection(readOnly))
			{
				using (TConnection conn = des.GetConnection(true))
				{
					// The connection arrives already open, so the overload called here leaves it
					// open and the using blocks clean up.
					return RunSql(conn, func, needTranscation);
				}
			}
			
		}

        /// <summary>
        /// Callback over a single command; used by the RunSqlCommand overloads.
        /// </summary>
        public delegate T RunSqlCommandFunc<out T, in TCommand>(TCommand command);

        /// <summary>
        /// Callback given an open connection and the transaction, which is null when none was
        /// requested.
        /// </summary>
        public delegate T RunSqlFunc<out T, in TConnection, in TTransaction>(TConnection connection, TTransaction transaction);

        public static T RunSqlCommand<T, TConnection, TTransaction, TCommand>(DataBaseLockedConnectionFactory<TConnection> connection, RunSqlCommandFunc<T, TCommand> func,bool readOnly = true,bool needTranscation = true )
			where  TConnection :DbConnection where TTransaction: DbTransaction where TCommand :DbCommand
		{
		    // Adapts the command callback to a connection callback. Each run creates one command,
		    // attaches the transaction if there is one, casts the command to TCommand and disposes
		    // it after func returns.
		    RunSqlFunc<T, TConnection, TTransaction> runSqlFunc= (TConnection conn, TTransaction transaction)=>
			{
				using (var command = conn.CreateCommand())
				{
					if(transaction!=null)
						command.Transaction = transaction;
					
					return func((TCommand) command);
				}
			};
		    
			return RunSql(connection,runSqlFunc,readOnly, needTranscation);
		}

		public static T RunSqlCommand<T, TConnection,TCommand>(TConnection connection, RunSqlCommandFunc<T, TCommand> func,bool needTransaction=true) where TConnection : DbConnection where TCommand : DbCommand
		{
			// Set when this method opened the connection, so it closes only connections it opened.
			bool needOpenConection = false;
			if (connection.State != ConnectionState.Open)
			{
				connection.Open();
				needOpenConection = true;
			}
			DbTransaction transaction = null;
			try
			{
				if(needTransaction)
					transaction = connection.BeginTransaction();
				// The connection is already open here, so the called overload won't close it;
				// commit and rollback stay in this method.
				T ret = DataBaseTools.RunSqlCommand<T, TConnection, DbTransaction, TCommand>(connection, func,
				                                                                             transaction);
				if(transaction!=null)
					transaction.Commit();
				return ret;
			}
			catch (Exception)
			{
				if (transaction != null)
					transaction.Rollback();
				throw;
			}
			finally
			{
				if (needOpenConection)
					connection.Close();
			}
			
		}
		public static TOut RunSqlCommand<TOut, TConnection, TTransaction, TCommand>(TConnection connection,RunSqlCommandFunc<TOut, TCommand> func,TTransaction transaction=null)
			where TConnection : DbConnection where TTransaction : DbTransaction where TCommand : DbCommand
		{
			bool needOpenConection = false;
			if (connection.State != ConnectionState.Open)
			{
				connection.Open();
				needOpenConection = true;
			}
			try
			{
				// The command is disposed as soon as func returns, and the connection is closed
				// too if it was opened here, so func should read all its results before returning.
				using (var command = (TCommand) connection.CreateCommand() )
				{
					if (transaction != null)
						command.Transaction = transaction;
					return func(command);
				}
			}
			finally
			{
				
				if (needOpenConection)
					connection.Close();
			}
		}

	}
}
