/*
 * Drives an Excel instance through COM to write the rows of an IDataReader into a new workbook and
 * save it. Open starts a hidden Excel and must come before OutputFile; Close or Dispose quits it,
 * after which Open can start a new one. OutputFile validates the path, then builds a
 * two-dimensional array from an optional header row plus all data rows. It writes that array to
 * the active sheet in one range assignment, applies text and per-column number formats, and saves.
 * The workbook and the Workbooks collection are closed and released in finally blocks, the
 * workbook first.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using System.Collections.Generic;

namespace X.CommLib.Office.Excel
{
    /// <summary>
    /// Excel输出调用类
    /// </summary>
    public class ExcelOutputer : IOutputer
    {
        // 当前打开的Excel程序
        private ApplicationClass _excel;

        /// <summary>
        /// 获取Excel的版本
        /// </summary>
        private double Version
        {
            get
            {
                // Excel reports its version as text such as "16.0"; parsing with the invariant
                // culture keeps the dot as the decimal separator on any locale. This needs Open
                // first, because _excel is null before then.
                return Convert.ToDouble(_excel.Version, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        #region IOutputer 成员

        public void OutputFile(IDataReader dataReader, string filePath, string sheetName)
        {
            // 检查参数
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("输出文件路径未定义");
            }
            // An existing file stops the export before Excel is used.
            if (File.Exists(filePath))
            {
                throw new ApplicationException("输出文件已经存在");
            }
            // ColumnLen sizes the output array, so zero columns are refused.
            if (dataReader.ColumnLen == 0)
            {
                throw new NotSupportedException("请定义有多少列数据");
            }
            // 处理文件到一个文件
            string dir = Path.GetDirectoryName(filePath);
            // A bare file name has no directory part and is used as given. A missing directory is
            // created before the Open check in OutputFileCore, so it can exist even when the
            // export then fails.
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // 创建 excel
            OutputFileCore(dataReader, filePath, sheetName);
        }

        public void Close()
        {
            Dispose();
        }

        public void Open()
        {
            // Only one Excel instance per object: calling Open again throws until Close or Dispose
            // clears _excel.
            if (_excel != null)
            {
                throw new NotSupportedException("当前Excel对象已经打开");
            }
            // 有没有Excel
            if (!IsInstalled())
            {
                throw new ApplicationException("系统中没有检测到Office Excel程序");
            }
            _excel = OpenExcel();
        }

        private bool IsInstalled()
        {
            // Excel counts as installed when the Excel.Application ProgID is registered; this
            // check does not start Excel.
            Type excelType = Type.GetTypeFromProgID("Excel.Application");
            return excelType != null;
        }

        private object[,] ConvertExcelDatas(IDataReader dataReader)
        {
            int columnLen = dataReader.ColumnLen;
            List<object[]> datas = new List<object[]>();
            // Reset first so the array always starts at the reader's first row.
            dataReader.Reset();
            // 获取标题列
            object[] columnHeads = dataReader.ColumnHead;
            // A header becomes a row only when it has items, so an empty header array adds
            // nothing.
            if (columnHeads != null && columnHeads.Length > 0)
            {
                datas.Add(columnHeads);
            }
            // 获取每一行的数据
            while (dataReader.MoveNext())
            {
                datas.Add(dataReader.Current);
            }
            // 总体积
            object[,] results = new object[datas.Count, columnLen];
            // Rows are copied into a rectangle of datas.Count by ColumnLen. Each row needs at
            // least ColumnLen items, and items beyond ColumnLen are dropped. Example: a header
            // plus 100 rows of 7 columns gives a 101 by 7 array.
            for (int i = 0; i < datas.Count; i++)
            {
                for (int j = 0; j < columnLen; j++)
                {
                    results[i, j] = datas[i][j];
                }
            }
            return results;
        }

        private ApplicationClass OpenExcel()
        {
            // The instance is hidden and silent, with screen updating off, so SaveAs and the other
            // calls run without dialogs or redraws.
            return new ApplicationClass
            {
                UserControl = false,
                DisplayAlerts = false,
                ScreenUpdating = false,
                Visible = false
            };
        }

        /// <summary>
        /// 创建Excel文件
        /// </summary>
        private void OutputFileCore(IDataReader dataReader, string filePath, string sheetName)
        {
            // OutputFileCore requires Open; this check runs only after OutputFile has validated
            // the path and created the directory.
            ApplicationClass excel = _excel;
            if (excel == null)
            {
                throw new NotSupportedException("请先调用Open后再进行操作");
            }
            // 设置属性
            Workbooks workbooks = null;
            try
            {
                workbooks = excel.Workbooks;
                Workbook currentWorkbook = null;
                try
                {
                    // 创建工作簿
                    currentWorkbook = workbooks.Add(Type.Missing);
                    // The new workbook's active sheet is renamed and receives all the data.
                    Worksheet sheet = currentWorkbook.ActiveSheet as Worksheet;
                    sheet.Name = sheetName;
                    // 创建内容
                    WriteDatasToSheet(dataReader, sheet);
                    // 保存文件
                    SaveExcelFile(currentWorkbook, filePath);
                }
                finally
                {
                    // The workbook is closed and released before the Workbooks collection, even
                    // when writing or saving threw.
                    if (currentWorkbook != null)
                    {
                        currentWorkbook.Close(Type.Missing, Type.Missing, Type.Missing);
                    }
                    ReleaseObject(currentWorkbook);
                }
            }
            finally
            {
                if (workbooks != null)
                {
                    // Workbooks.Close closes every workbook still open in this Excel instance; the
                    // collection's COM reference is then released.
                    workbooks.Close();
                }
                ReleaseObject(workbooks);
            }
        }

        private static void ReleaseObject(object obj)
        {
            try
            {
                // A null object was never created, so there is nothing to release; the finally only
                // clears the local copy.
                if (obj != null)
                {
                    // ReleaseComObject drops this runtime wrapper's reference to the COM object.
                    Marshal.ReleaseComObject(obj);
                }
            }
            finally
            {
                obj = null;
            }
        }

        private void SaveExcelFile(Workbook workbook, string filePath)
        {
            // 保存文件
            object missing = Type.Missing;
            // Only the file name and the exclusive access mode are passed; every other SaveAs
            // option is left missing.
            workbook.SaveAs(filePath, missing, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, missing);
        }

        /// <summary>
        /// 写入excel数据
        /// </summary>
        private void WriteDatasToSheet(IDataReader dataReader, Worksheet sheet)
        {
            // 跳过不符的数据
            object[,] arrayData = ConvertExcelDatas(dataReader);
            // Length counts cells, so zero means neither a header nor any row, and the sheet is
            // left empty.
            if (arrayData.Length == 0)
            {
                return;
            }
            int columnLen = dataReader.ColumnLen;
            // The row count: for example 101 cells times 7
            // columns gives Length 707, and 707 / 7 = 101 rows.
            int rowCount = arrayData.Length / columnLen;
            // 赋值
            Range range = sheet.get_Range(sheet.Cells[1, 1], sheet.Cells[rowCount, columnLen]);
            // One Value2 assignment writes the whole array, from A1 to the cell at rowCount and
            // ColumnLen.
            range.Value2 = arrayData;
            // 设置文本Type
            range.NumberFormat = "@";
            // 格式化每一个特定的列
            FormatCells(sheet, rowCount, dataReader);
            range.EntireColumn.AutoFit();
            ReleaseObject(range);
        }

        private void FormatCells(Worksheet sheet, int height, IDataReader dataReader)
        {
            // 按照列来处理
            string[] columnFormats = dataReader.ColumnFormats;
            // With no formats, every cell keeps the text format that WriteDatasToSheet set.
            if (columnFormats == null || columnFormats.Length == 0)
            {
                // 没有格式化
                return;
            }
            object[] headers = dataReader.ColumnHead;
            bool hasHeaders = headers != null && headers.Length > 0;

            for (int i = 0; i < columnFormats.Length; i++)
            {
                string numberFormat = columnFormats[i];
                if (string.IsNullOrEmpty(numberFormat))
                {
                    // 没有设置格式化样式
                    continue;
                }
                // 直接转换到 TextFormat
                object topLeftCell = hasHeaders ? sheet.Cells[2, i + 1] : sheet.Cells[1, i + 1];
                // columnFormats[i] applies to sheet column i + 1, starting below the header when
                // one exists. Example: a header and 100 rows give height 101, so index 2 formats
                // C2:C101. An empty entry leaves that column as text.
                object bottomRightCell = sheet.Cells[height, i + 1];
                Range range = (Range)sheet.get_Range(topLeftCell, bottomRightCell);
                range.NumberFormat = numberFormat;
                // 释放资源
                ReleaseObject(range);
            }
        }

        public void Dispose()
        {
            // The null check makes every Close or Dispose after the first do nothing.
            if (_excel != null)
            {
                // Excel is told to quit before its reference is released. The forced collection
                // then finalizes any remaining runtime wrappers.
                _excel.Quit();
                ReleaseObject(_excel);
                _excel = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// 按照Excel版本确定默认的扩展名
        /// </summary>
        public string DefaultExtension
        {
            get
            {
                // Example: version "11.0" truncates to 11 and gives ".xls"; "12.0" and later give
                // ".xlsx". Like Version, this needs Open first.
                int majorVersion = Convert.ToInt32(Math.Truncate(Version));
                return majorVersion >= 12 ? ".xlsx" : ".xls";
            }
        }
        #endregion
    }
}
