/*
 * Reuses the AccessOutputer export to write rows into an Excel workbook through an OLE DB
 * connection. It swaps in an Excel connection string, skips creating the file in advance, and
 * always reports the ".xls" extension whatever the provider.
 */
using System;
using System.IO;
using X.CommLib.DataBase;

namespace X.CommLib.Office.Excel
{
    /// <summary>
    /// 修正的适合用于OleDb的Excel导出功能
    /// </summary>
    public class SqlExcelOutputer : AccessOutputer
    {
        /// <summary>
        /// 测试输出
        /// </summary>
        private void Test()
        {
            // 输出到桌面
            string fileName = string.Format("测试数据 {0}{1}", DateTime.Now.ToString("HH-mm-ss"), DefaultExtension);
            string outputPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), fileName);
            // Writes 10000 rows of seven columns into a sheet named test in a file on the desktop.
            using (TestDataReader reader = new TestDataReader(7, 10000))
            {
                // 输出测试数据1
                using (SqlExcelOutputer outputer = new SqlExcelOutputer())
                {
                    outputer.Open();
                    outputer.OutputFile(reader, outputPath, "test");
                    outputer.Close();
                }
            }
        }

        protected override void CreateOutputFile(string filePath, string provider)
        {
            // 由OleDb连接创建Excel，不用提前创建
        }

        public override string DefaultExtension
        {
            get
            {
                // Fixed regardless of DefaultProvider, unlike in the base class.
                return ".xls";
            }
        }

        protected override string GetConnectionString(string filePath, string provider)
        {
            // Only the path and the provider vary; the other arguments to OleDataBaseHelper are
            // the same for every export.
            return OleDataBaseHelper.GetExcelConnectionString(filePath, null, provider, false, false);
        }
    }
}
