/*
 * Locked connection that keeps the provider's own connection type T, so callers get it back
 * without casting.
 */
using System.Data;

namespace X.CommLib.DataBase.DataBaseLockers
{
	/// <summary>
	/// 数据访问类
	/// </summary>
	public class BradeNiaDataLockedBaseConnection< T>  : DataBaseLockedConnection
	{
		public BradeNiaDataLockedBaseConnection(T dbConnection, DataBaseLockerFactory baseLockerFactory, bool createReadLock)
			: base((IDbConnection) dbConnection,baseLockerFactory, createReadLock)
		{
		}
		/// <summary>
		/// Opens the connection first when open is true, then returns it cast back to T.
		/// </summary>
		public T GetConnection(bool open)
		{
			IDbConnection conn = Connection;
			if (open)
				conn.Open();
			return (T) Connection; 
		}
	}
}
