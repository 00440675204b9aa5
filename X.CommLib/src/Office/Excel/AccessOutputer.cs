/*
 * Writes rows from an IDataReader into a new table in an OLE DB database file. The provider is
 * read once from OleDataBaseHelper and cached. OutputFile creates the file through the virtual
 * CreateOutputFile and opens a connection from the virtual GetConnectionString. It then builds the
 * table with CreateTable and inserts each row through WriteExcelData. Readers that are
 * ISqlDataReader keep their column types and raw values; other readers get memo columns and text
 * values, and subclasses change file creation, connection string and extension through the virtual
 * members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using X.CommLib.DataBase;
using X.CommLib.DbTools;

namespace X.CommLib.Office.Excel
{
    /// <summary>
    /// Access导出文件写入器
    /// </summary>
    public class AccessOutputer : IOutputer
    {
        // 默认的数据库提供程序
        private string _defaultProvider;

        /// <summary>
        /// 测试输出
        /// </summary>
        private void Test()
        {
            // 输出到桌面
            string fileName = string.Format("测试数据 {0}{1}", DateTime.Now.ToString("HH-mm-ss"), DefaultExtension);
            string outputPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), fileName);
            // Writes 100 rows of seven columns to a time-stamped file on the desktop, using the
            // extension from DefaultExtension.
            using (TestDataReader reader = new TestDataReader(7, 100))
            {
                using (AccessOutputer outputer = new AccessOutputer())
                {
                    outputer.Open();
                    outputer.OutputFile(reader, outputPath, "BradeNiaTest");
                    outputer.Close();
                }
            }
        }

        /// <summary>
        /// Caches the provider on first use; while the cached value is null or empty it is read
        /// again from OleDataBaseHelper on each access.
        /// </summary>
        private string DefaultProvider
        {
            get
            {
                if (string.IsNullOrEmpty(_defaultProvider))
                {
                    _defaultProvider = OleDataBaseHelper.DefaultProvider;
                }
                return _defaultProvider;
            }
        }

        #region IOutputer 成员
        /// <summary>
        /// Nothing to prepare here, because each OutputFile call opens and closes its own
        /// connection.
        /// </summary>
        public void Open()
        {
        }

        public void Close()
        {
            // Close holds nothing open between exports; it only forces a garbage collection
            // through Dispose.
            Dispose();
        }
        public virtual string DefaultExtension
        {
            get
            {
                // The extension follows the cached provider: an ACE provider gives ".accdb", any
                // other gives ".mdb".
                return IsAceEnagine(DefaultProvider) ? ".accdb" : ".mdb";
            }
        }

        protected virtual void CreateOutputFile(string filePath, string provider)
        {
            OleDbTool tool = new OleDbTool();
            // Creates the empty database file before OutputFile opens a connection to it.
            tool.CreateDbFile(filePath, true, provider);
        }

        public void OutputFile(IDataReader dataReader, string filePath, string sheetName)
        {
            // 默认表名称
            sheetName = string.IsNullOrEmpty(sheetName) ? "sheet" : sheetName;
            // 创建文件
            string provider = DefaultProvider;
            CreateOutputFile(filePath, provider);
            // 导出到数据库
            string connectionString = GetConnectionString(filePath, provider);
            using (System.Data.OleDb.OleDbConnection connection = new System.Data.OleDb.OleDbConnection(connectionString))
            {
                connection.Open();
                // 建立导出表结构
                string[] columns = CreateTable(connection, sheetName, dataReader);
                // 导出数据
                dataReader.Reset();
                // Rows are read after the Reset above, so earlier reads of the reader do not skip
                // any; each row goes through a separate WriteExcelData call.
                while (dataReader.MoveNext())
                {
                    // The ISqlDataReader test decides whether values keep their types, to match
                    // the typed columns CreateTable made, or are turned into text for memo
                    // columns.
                    WriteExcelData(connection, sheetName, dataReader.Current, columns, dataReader is ISqlDataReader);
                }
                connection.Close();
            }
        }

        public void Dispose()
        {
            // There is no state to release; repeated calls only repeat the forced collection and
            // the wait for finalizers.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        protected bool IsAceEnagine(string provider)
        {
            OleDbTool tool = new OleDbTool();
            return tool.IsAccessAceEnagineProvider(provider);
        }

        /// <summary>
        /// 创建导出的表
        /// </summary>
        /// <returns>创建的列</returns>
        private string[] CreateTable(System.Data.OleDb.OleDbConnection connection, string tableName, IDataReader dataReader)
        {
            // 1、如果是数据库文件，那么保持原来的类型和属性
            ISqlDataReader data = dataReader as ISqlDataReader;
            // Typed readers get their table from the reader's DataColumn definitions via
            // SqliteDbCreater, and the returned names are those columns' ColumnName values in
            // order.
            if (data != null)
            {
                DataColumn[] columns = data.DataColumnHead;
                SqliteDbCreater.CreateTable(connection, tableName, columns);
                return Array.ConvertAll(columns, column => column.ColumnName);
            }
            // 2、如果是用于导出的数据列，那么将类型都改变为memo类型
            string[] columnNames;
            object[] columnHeads = dataReader.ColumnHead;
            // With no header, names are generated from ColumnLen; otherwise each header object is
            // formatted as text, so a null header becomes an empty name.
            if (columnHeads == null || columnHeads.Length == 0)
            {
                columnNames = GetDefaultColumnNames(dataReader.ColumnLen);
            }
            else
            {
                columnNames = Array.ConvertAll(columnHeads, head => string.Format("{0}", head));
            }
            string[] columnDefinitions = Array.ConvertAll(columnNames, name => string.Format(" [{0}] memo ", name));
            // 执行创建表的命令
            using (IDbCommand command = connection.CreateCommand())
            {
                // Example: columns Column0 and Column1 in table sheet give "CREATE TABLE [sheet] (
                // [Column0] memo ,  [Column1] memo  );".
                command.CommandText = string.Format("CREATE TABLE [{0}] ( {1} );", tableName, string.Join(", ", columnDefinitions));
                command.ExecuteNonQuery();
            }
            // 返回创建的列名
            return columnNames;
        }

        /// <summary>
        /// 获取默认的列名
        /// </summary>
        private string[] GetDefaultColumnNames(int columnLen)
        {
            string[] columns = new string[columnLen];
            for (int i = 0; i < columns.Length; i++)
            {
                // Example: columnLen 3 gives Column0, Column1 and Column2; zero gives an empty
                // array.
                columns[i] = string.Format("Column{0}", i);
            }
            return columns;
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        private void WriteExcelData(System.Data.OleDb.OleDbConnection connection, string tableName, object[] currentRowData, string[] columns, bool keepDataType = false)
        {
            // Each row must have exactly as many values as there are column names, otherwise an
            // exception stops the export at that row.
            if (currentRowData.Length != columns.Length)
            {
                throw new ApplicationException("输出的标题数据与数据数量不一致");
            }
            // 判断是否保持数据类型
            object[] convertedData = keepDataType ? currentRowData : Array.ConvertAll(currentRowData, data => string.Format("{0}", data));
            // 插入数据
            IDictionary<string, object> datas = new Dictionary<string, object>();
            // Values pair with column names by position; Dictionary.Add throws ArgumentException
            // if two columns share a name, such as two headers that both format as "Name".
            for (int i = 0, len = columns.Length; i < len; i++)
            {
                string column = columns[i];
                // In text mode a null value has already become an empty string through
                // string.Format.
                object value = convertedData[i];
                datas.Add(column, value);
            }
            OleDbTool tool = new OleDbTool();
            // A new OleDbTool performs the insert for each row, on the connection that OutputFile
            // keeps open.
            tool.InsertTableData(connection, tableName, datas);
        }

        protected virtual string GetConnectionString(string filePath, string provider)
        {
            // 包装成本机的连接字符串
            if (string.IsNullOrEmpty(provider))
            {
                // A null or empty provider is rejected before any connection string is built.
                throw new ArgumentNullException("provider", "没有指定数据库操作引擎");
            }
            var bulider = new System.Data.OleDb.OleDbConnectionStringBuilder
            {
                DataSource = filePath,
                Provider = provider,
            };
            // The builder emits the Provider and Data Source keys, quoting values where needed.
            return bulider.ToString();
        }
        #endregion
    }
}
