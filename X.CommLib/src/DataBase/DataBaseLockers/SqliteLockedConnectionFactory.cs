/*
 * SQLite version of the locked connection factory. It checks for or creates the database file once
 * and builds a connection string. It then makes a fresh SQLiteConnection from that string for each
 * locked connection. Its RunSql and RunSQlCommand overloads fix the transaction and command types
 * to the SQLite ones.
 */
using System.Data.SQLite;
using System.IO;

namespace X.CommLib.DataBase.DataBaseLockers
{
	/// <summary>
	/// 创建SqliteConnection工厂，保证时刻只有一条连接活动
	/// </summary>
	public class SqliteLockedConnectionFactory : DataBaseLockedConnectionFactory<SQLiteConnection>
	{
		private readonly string _connectionString;

		public SqliteLockedConnectionFactory(string dbPath, string dbPass, bool autoCreate = false)
		{
			// A missing file throws FileNotFoundException unless autoCreate is true. In that case
			// SqliteDbCreater.CreateDataBase is called with the path and password.
			if (!File.Exists(dbPath))
			{
				if (!autoCreate)
					throw new FileNotFoundException(string.Concat("数据库文件", dbPath, "不存在"));
				SqliteDbCreater.CreateDataBase(dbPath, dbPass);
			}

			var builder = new SQLiteConnectionStringBuilder {DataSource = dbPath};

			// A null or empty password leaves the Password key out of the connection string.
			if (!string.IsNullOrEmpty(dbPass))
				builder.Password = dbPass;
			_connectionString = builder.ConnectionString;
		}

		protected override SQLiteConnection CreateConnection()
		{
			return new SQLiteConnection(_connectionString);
		}

		public TOut RunSql<TOut>(DataBaseTools.RunSqlFunc<TOut, SQLiteConnection, SQLiteTransaction> func, bool readOnly = true, bool needTranscation = true)
		{
			return RunSql<TOut, SQLiteTransaction>(func, readOnly, needTranscation);
		}
		
		public TOut RunSQlCommand<TOut>(DataBaseTools.RunSqlCommandFunc<TOut, SQLiteCommand> func, bool readOnly = true, bool needTranscation = true)
		{
			return RunSQlCommand<TOut, SQLiteTransaction, SQLiteCommand>(func, readOnly, needTranscation);
		}
	}
}
