/*
 * Creates and widens SQLite tables from DataColumn descriptions. CLR types map to SQLite type
 * names, and column and table names are wrapped in brackets. CreateOrUpdateTable either issues a
 * full CREATE TABLE or adds only the columns the existing table lacks, and it never removes or
 * changes columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Dapper;

namespace X.CommLib.DbTools
{
    /// <summary>
    /// Sqlite 表结构工具
    /// </summary>
    public class SqliteDbTool
    {
        public DataColumn CreateDataColumn(string name, Type dataType, bool allowDbNull = true)
        {
            return new DataColumn(name, dataType) { AllowDBNull = allowDbNull };
        }

        public DataColumn CreateUniqueDataColumn(string name, Type dataType, bool allowDbNull = true)
        {
            var column = CreateDataColumn(name, dataType, allowDbNull);
            // Becomes a UNIQUE constraint only when the table is first created.
            column.Unique = true;
            return column;
        }

        /// <summary>
        /// 名称加上方括号，如 settings => [settings]
        /// </summary>
        public string FormatColumnName(string name)
        {
            // Brackets allow names that are SQL keywords or contain spaces.
            return $"[{name}]";
        }

        /// <summary>
        /// 表不存在时创建；存在时补上缺少的列
        /// </summary>
        public void CreateOrUpdateTable(SQLiteConnection connection, string tableName, DataColumn[] columns,
            string[] primaryKeys, SQLiteTransaction transaction = null)
        {
            // Returns no rows when the table does not exist, which is taken as the signal to
            // create it.
            var existColumns = connection.Query<string>("SELECT name FROM pragma_table_info(@tableName);", new { tableName }, transaction).ToList();
            if (existColumns.Count == 0)
            {
                var definitions = columns.Select(FormatColumnDefinition).ToList();
                if (primaryKeys != null && primaryKeys.Length > 0)
                {
                    // Key names are bracketed like columns, e.g. {"url"} adds "PRIMARY KEY
                    // ([url])".
                    definitions.Add($"PRIMARY KEY ({string.Join(", ", primaryKeys.Select(FormatColumnName))})");
                }
                connection.Execute($"CREATE TABLE {FormatColumnName(tableName)} ({string.Join(", ", definitions)});", null, transaction);
                return;
            }
            // Names are matched ignoring case, so "URL" is not added beside an existing "url".
            foreach (var column in columns.Where(column => !existColumns.Contains(column.ColumnName, StringComparer.OrdinalIgnoreCase)))
            {
                // SQLite cannot add a UNIQUE or NOT NULL column without a default to a table that has rows.
                connection.Execute($"ALTER TABLE {FormatColumnName(tableName)} ADD COLUMN {FormatColumnName(column.ColumnName)} {GetSqliteType(column.DataType)};", null, transaction);
            }
        }

        public void CreateIndex(SQLiteConnection connection, string indexName, string tableName, string[] columnNames,
            SQLiteTransaction transaction = null)
        {
            // IF NOT EXISTS makes repeated calls harmless; an existing index of that name is kept
            // as it is even if its columns differ.
            connection.Execute($"CREATE INDEX IF NOT EXISTS {FormatColumnName(indexName)} ON {FormatColumnName(tableName)} ({string.Join(", ", columnNames.Select(FormatColumnName))});", null, transaction);
        }

        private string FormatColumnDefinition(DataColumn column)
        {
            // A non-null unique string column "url" gives "[url] TEXT NOT NULL UNIQUE".
            return $"{FormatColumnName(column.ColumnName)} {GetSqliteType(column.DataType)}"
                   + (column.AllowDBNull ? string.Empty : " NOT NULL")
                   + (column.Unique ? " UNIQUE" : string.Empty);
        }

        private static readonly Dictionary<Type, string> SqliteTypes = new Dictionary<Type, string>
        {
            { typeof(bool), "INTEGER" }, { typeof(byte), "INTEGER" }, { typeof(short), "INTEGER" },
            { typeof(int), "INTEGER" }, { typeof(long), "INTEGER" }, { typeof(float), "REAL" },
            { typeof(double), "REAL" }, { typeof(decimal), "NUMERIC" }, { typeof(DateTime), "DATETIME" },
            { typeof(byte[]), "BLOB" }
        };

        private static string GetSqliteType(Type type)
        {
            string sqliteType;
            // Types not listed, such as string or Guid, fall back to TEXT.
            return SqliteTypes.TryGetValue(type, out sqliteType) ? sqliteType : "TEXT";
        }
    }
}
