/*
 * Wraps entry into a shared reader-writer lock. The constructor enters either the read lock or the
 * write lock, and Dispose or Close leaves whichever one the lock reports as held.
 */
using System;
using X.CommLib.Threader;

namespace X.CommLib.DataBase.DataBaseLockers
{
	/// <summary>
	/// 数据访问锁，该锁一旦释放或者出现异常便自动释放锁
	/// </summary>
	public class DataBaseLocker: IDisposable
	{
		private readonly ReaderWriterLockSlim _dbReaderWriterLock;
		private readonly int _threadId;

		public DataBaseLocker(bool getReadLocker, ReaderWriterLockSlim readerWriterLock, int millisecondsTimeout=-1)
		{
			_dbReaderWriterLock = readerWriterLock;
			if (getReadLocker)			
				_dbReaderWriterLock.TryEnterReadLock(millisecondsTimeout);			
			else
				_dbReaderWriterLock.TryEnterWriteLock(millisecondsTimeout);
		}


		public void Close()
		{
			Dispose();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~DataBaseLocker()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only explicit disposal releases anything. The write lock is checked before the read
			// lock, and one not reported as held is left alone.
			if (disposing && (_dbReaderWriterLock != null))
			{
				if (_dbReaderWriterLock.IsWriteLockHeld)
					_dbReaderWriterLock.ExitWriteLock();
				if (_dbReaderWriterLock.IsReadLockHeld) 
					_dbReaderWriterLock.ExitReadLock();
			}
		}
	}
}
