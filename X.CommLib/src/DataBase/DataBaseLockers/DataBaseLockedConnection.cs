/*
 * Pairs a database connection with a read or write lock taken when the object is built. Disposing
 * it disposes the connection and then releases the lock.
 */
using System;
using System.Data;

namespace X.CommLib.DataBase.DataBaseLockers
{
	/// <summary>
	/// 创建带锁的数据库连接，使用前请先获取锁
	/// </summary>
	public class DataBaseLockedConnection : IDisposable
	{
		private readonly DataBaseLocker _baseLocker;
		private readonly IDbConnection _dbConnection;
		private readonly Guid _lockerId;
		private readonly int _lockerThreadId;

		public DataBaseLockedConnection(IDbConnection dbConnection,DataBaseLockerFactory baseLockerFactory, bool createReadLock)
		{
			_dbConnection = dbConnection;
			// The lock is entered here, inside the DataBaseLocker constructor, before the
			// connection is opened or used, and it is held until Dispose.
			_baseLocker = createReadLock ? baseLockerFactory.CreateDBReaderLock() : baseLockerFactory.CreateDBWriterLock();
		}
		
		//使用连接前请先获取该连接

		/// <summary>
		/// 获取对应的连接
		/// </summary>
		public IDbConnection Connection
		{
			get { return _dbConnection; }
		}

		public void Close()
		{
			Dispose();
		}

		~DataBaseLockedConnection()
		{
			// From the finalizer, disposing is false, so neither the connection nor the lock is
			// touched; only Dispose or Close release them.
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_dbConnection?.Dispose();
				_baseLocker?.Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
