using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using X.CommLib.DbTools;

namespace X.CommLib.DataBase
{
    /// <summary>
    /// 该类已经过时，请使用DbHelper
    /// </summary>
    [Obsolete("不再推荐使用")]
    public abstract class SqlTools : ISqlTools
    {
        /// <summary>
        /// 该函数已经过时，请使用DbHelper.CreateDataTable(DbConnection conn, string tableName, DataColumn[] columns, string[] primaryKeys)
        /// </summary>
        public abstract void CreateDataTable(DbConnection conn, string tableName, DataColumn[] columns,
                                             string[] primaryKeys);


        /// <summary>
        /// 该函数已经过时，请使用DbHelper.CreateDataColumn(string name, Type dataType, object defaultValue = null, bool? allowDbNull = default(bool?), int? length = default(int?), bool unique = false, bool autoIncrement = false)
        /// </summary>
        public DataColumn CreateDataColumn(string name, Type dataType, object defaultValue = null,
                                           bool allowDbNull = false, int? length = null,
                                           bool unique = false)
        {
            // Every method forwards to a new DbHelper. Here allowDbNull defaults to false and
            // autoIncrement is always false.
            DbHelper helper = new DbHelper();
            return helper.CreateDataColumn(name, dataType, defaultValue, allowDbNull, length, unique, autoIncrement: false);         
        }

		/// <summary>
		/// 创建索引
		/// </summary>
		/// <param name="idxName">索引名称</param>
		public void CreateCreateIndex(DbConnection conn, string idxName, string tableName, params string[] columnNames)
        {
            DbHelper helper = new DbHelper();
            helper.CreateIndex(conn, idxName, tableName, columnNames, null);
        }

        /// <summary>
        /// 该函数已经过时，请使用DbHelper.ReadDataString(DbDataReader reader, string key, string defVal = null)
        /// </summary>
        public string ReadDataString(DbDataReader reader, string key, string defVal = null)
        {
            DbHelper helper = new DbHelper();
            return helper.ReadDataString(reader, key, defVal);
        }

        /// <summary>
        /// 该函数已经过时，请使用DbHelper.ReadDataValue<T>(DbDataReader reader, string key, T defVal = default(T))
        /// </summary>
        public T  ReadDataValue<T>(DbDataReader reader, string key, T defVal = default(T))
        {
            DbHelper helper = new DbHelper();
            return helper.ReadDataValue(reader, key, defVal);
        }

        /// <summary>
        /// 该函数已经过时，请使用DbHelper.ReadDataValue<T>(DbDataReader reader, int ordinal, T defVal = default(T))
        /// </summary>
        public T ReadDataValue<T>(DbDataReader reader, int ordinal, T defVal =default(T))
        {
            DbHelper helper = new DbHelper();
            return helper.ReadDataValue(reader, ordinal, defVal);
        }

		/// <summary>
		///  更新数据表
		///  本函数不再提供事务相关参数，请使用ISqlTools中的事务控制方法来执行
		/// </summary>
		public int UpdateData(DbConnection conn, string tableName, IDictionary<string, object> values, IDictionary<string, object> where, DbTransaction transaction = null)
		{
            // Only null is accepted. Any transaction throws NotSupportedException before anything
            // is written.
            if (transaction != null)
                throw new NotSupportedException("改版后不再支持事务，请确认");
            DbHelper helper = new DbHelper();
            // The helper always gets null as its last argument.
            return helper.UpdateTableData(conn, tableName, values, where, null);
		}

		/// <summary>
		///  插入数据表
		///  本函数不再提供事务相关参数，请使用ISqlTools中的事务控制方法来执行
		/// </summary>		
		public int InsertData(DbConnection conn, string tableName, IDictionary<string, object> values, DbTransaction transaction = null)
		{
            // The same rule applies here as in UpdateData: a non-null transaction throws and
            // nothing is inserted.
            if (transaction != null)
                throw new NotSupportedException("改版后不再支持事务，请确认");
            DbHelper helper = new DbHelper();
            return helper.InsertTableData(conn, tableName, values, null);
        }
    }
}
