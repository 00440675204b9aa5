/*
 * Base factory for locked connections of provider type T. Subclasses only supply CreateConnection,
 * and every connection made by one factory instance shares that instance's lock. RunSql and
 * RunSQlCommand pass the factory itself to DataBaseTools, which opens a locked connection, runs
 * the callback and disposes it.
 */
using System.Data.Common;
using System.Data.SQLite;

namespace X.CommLib.DataBase.DataBaseLockers
{
	/// <summary>
	/// 引用连接工厂，在使用SqliteDbConnectionFactory中创建的连接时，请保证后续不再使用该工厂
	/// </summary>
	public abstract  class DataBaseLockedConnectionFactory <T> where T :DbConnection
	{
		/// <summary>
		/// One lock factory per connection factory, so the read and write lockers of all its
		/// connections use the same lock object; separate factory instances don't exclude each
		/// other.
		/// </summary>
		private readonly DataBaseLockerFactory _dataBaseLockerFactory=new DataBaseLockerFactory();
		protected abstract T CreateConnection();

		/// <summary>
		/// 创建数据连接
		/// </summary>
		public BradeNiaDataLockedBaseConnection<T> CreateConnection(bool createReadLock)
		{
			T conn = CreateConnection();
		
			// createReadLock picks a reader lock, otherwise a writer lock; the lock is entered
			// before this call returns.
			return new BradeNiaDataLockedBaseConnection<T>(conn, _dataBaseLockerFactory, createReadLock);
		}

		public TOut RunSql<TOut, TTransaction>(DataBaseTools.RunSqlFunc<TOut, T, TTransaction> func, bool readOnly = true,
		                                       bool needTranscation = true) where TTransaction : DbTransaction
		{
			return DataBaseTools.RunSql(this, func, readOnly, needTranscation); 
		}

		public TOut RunSQlCommand<TOut, TTransaction, TCommand>(DataBaseTools.RunSqlCommandFunc<TOut, TCommand> func, bool readOnly = true, bool needTranscation = true)
			where TTransaction : DbTransaction where TCommand : DbCommand 
		{
			return DataBaseTools.RunSqlCommand<TOut, T, TTransaction, TCommand>(this, func, readOnly, needTranscation);
		}
	}
}
