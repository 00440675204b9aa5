/*
 * Hands out reader and writer lockers that all wrap one recursion-enabled lock owned by this
 * factory.
 */
using X.CommLib.Threader;

namespace X.CommLib.DataBase.DataBaseLockers
{
	/// <summary>
	/// 用于生产DataBaseLocker
	/// </summary>
	public class DataBaseLockerFactory
	{
		private readonly ReaderWriterLockSlim _dbReaderWriterLock=new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);		
		public DataBaseLocker CreateDBReaderLock()
		{
			// Each call creates a new locker that enters the lock at once, with no timeout
			// argument, so the default of -1 applies.
			return new DataBaseLocker(true, _dbReaderWriterLock);
		}

		public DataBaseLocker CreateDBWriterLock()
		{
			return new DataBaseLocker(false, _dbReaderWriterLock);
		}
	}
}
