/*
 * Stores string settings as key/value rows in one SQLite table, building on SqliteDataManager and
 * passing it an optional ReaderWriterLockSlim. InitDataBase creates or updates the table with a
 * unique settingKey column and indexes that column. SetValue and SetValues turn values into
 * strings and upsert them. GetValue reads one string back and converts it to the requested type.
 * Derived classes can call InnerSetValue and InnerGetValue so that the calling member's name
 * serves as the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Text;
using System.Threading;
using Dapper;
using X.CommLib.Miscellaneous;
using System.Runtime.CompilerServices;
using System.CodeDom;

namespace X.CommLib.DbTools
{
    /// <summary>
    /// 提供Sqlite数据库的基础存储,每个数据库里面仅仅保存一个Setting Table
    /// </summary>
    public class SqliteSettingManager : SqliteDataManager
    {
        public SqliteSettingManager(ReaderWriterLockSlim lockSlim = null) : base(lockSlim)
        {
        }

        string settingTable = null;
        /// <summary>
        /// A null, empty or whitespace-only name falls back to "settings", so assigning null
        /// restores the default table.
        /// </summary>
        public string SettingTable
        {
            get
            {
                return string.IsNullOrWhiteSpace(settingTable) ? "settings" : settingTable;
            }
            set
            {
                this.settingTable = value;
            }
        }

        protected override void InitDataBase(SQLiteConnection connection, SQLiteTransaction transaction)
        {
            var dbfactory = new SqliteDbTool();
            var settingTable = this.SettingTable;
            DataColumn[] dataColumns = new DataColumn[] {
               dbfactory.CreateUniqueDataColumn("settingKey",typeof(string),false),
               dbfactory.CreateDataColumn("settingValue",typeof(string))
            };
            dbfactory.CreateOrUpdateTable(connection, settingTable, dataColumns, new[] { "settingKey" },transaction);
            // The index name is the table name followed by SettingKeyIndex, for example
            // "settingsSettingKeyIndex" for the default table.
            dbfactory.CreateIndex(connection, $"{settingTable}SettingKeyIndex", settingTable, new[] { "settingKey"},transaction);
        }

        public void SetValue(string key,object value){
            var dictionary = new Dictionary<string, object>(){
                { key, value }
            };
            SetValues(dictionary);
        }

        public void SetValues(IDictionary<string, object> settings)
        {
            Func<SQLiteConnection, SQLiteTransaction, int> ExecuteAction = (connection, transaction) =>
            {
                var dbfactory = new SqliteDbTool();
                // With "insert or replace", an existing key overwrites its old row instead of
                // failing on the unique settingKey column.
                var sql = $"insert or replace into {dbfactory.FormatColumnName(SettingTable)} ( settingKey, settingValue ) values ( @key, @value );";

                var data = from setting in settings
                           select new { key = setting.Key, value =FormatValue(setting.Value) };

                // Dapper runs the statement once for each element of the sequence and returns the
                // total number of affected rows.
                return connection.Execute(sql, data, transaction);
            };

            this.ExecuteConnection(ExecuteAction);
        }

        /// <summary>
        /// DateTime values use the round-trip "O" format, so they keep full precision. Any other
        /// value uses its string form, and null becomes an empty string.
        /// </summary>
        string FormatValue(object value){
            if(value is DateTime)
                return ((DateTime)value).ToString("O");

            return $"{value}";
        }

        public T GetValue<T>(string key, T defaultValue = default(T))
        {
            // A missing key gives null here, and that null is passed to Convert together with
            // defaultValue.
            var value = this.GetStringValue(key);
            return ObjectDetailOutput.Convert(value, defaultValue);
        }

        public string GetStringValue(string key)
        {
            Func<SQLiteConnection, SQLiteTransaction, string> QueryFun = (connection, transaction) =>
            {
                var dbfactory = new SqliteDbTool();
                var sql = $"select settingValue from  {dbfactory.FormatColumnName(SettingTable)} where settingKey = @key limit 1 ;";

                // SingleOrDefault returns null when no row matches, and "limit 1" ensures it never
                // sees more than one row.
                return connection.Query<string>(sql, new { key }, transaction, true).SingleOrDefault();
            };

            return base.QueryConnection(QueryFun,true);
        }

        /// <summary>
        /// CallerMemberName fills in the caller's name, so a call from the setter of a property
        /// named Foo stores the value under "Foo".
        /// </summary>
        protected void InnerSetValue(object value, [CallerMemberName] string key = null)
        {
            this.SetValue(key, value);
        }

        protected T InnerGetValue<T>(T defaultValue,[CallerMemberName] string key = null)
        {
            return this.GetValue(key, defaultValue);
        }
    }
}
