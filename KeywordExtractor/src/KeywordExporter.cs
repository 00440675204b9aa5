/*
 * Exports a sequence of keywords to a file that the user picks in a save dialog. Export turns the
 * requested type string into a SaveFileType and passes control to the method for that format. Each
 * format method asks GetFileSavePath for a destination and returns false when the dialog is
 * cancelled. The folder of the last chosen file is kept in a static field, so every instance opens
 * its next dialog there. Unrecognized type strings raise NotSupportedException before any dialog
 * is shown.
 */
namespace KeywordExtractor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using WordUtilities;

    /// <summary>
    /// 关键字导出器工具类
    /// </summary>
    internal class KeywordExporter
    {
        /// <summary>
        /// Shared by all instances for the life of the process. It stays null until the first
        /// confirmed dialog, and while it is null GetFileSavePath falls back to the desktop.
        /// </summary>
        private static string lastDirectory;

        /// <summary>
        /// 导出关键字到外部文件
        /// </summary>
        /// <param name="owner">打开文件保存对话窗口时需要的父级窗口参数</param>
        /// <param name="values">关键字列表</param>
        /// <param name="fileType">保存文件的文件类型</param>
        /// <returns>是否导出成功</returns>
        public bool Export(IWin32Window owner, IEnumerable<Keyword> values, string fileType)
        {
            // A numeric string such as "5" also parses successfully. It matches no case below, so
            // it reaches the default branch and throws.
            SaveFileType saveFileType = ParseSaveFileType(fileType);
            switch (saveFileType)
            {
                case SaveFileType.Csv:
                    return this.ExportToCsvFile(owner, values);

                case SaveFileType.Xlsx:
                    return this.ExportToXlsxFile(owner, values);

                default:
                    throw new NotSupportedException(string.Format("不支持的文件格式 {0}", fileType));
            }
        }

        /// <summary>
        /// 导出关键字到CSV文件
        /// </summary>
        /// <param name="owner">打开文件保存对话窗口时需要的父级窗口参数</param>
        /// <param name="values">关键字列表</param>
        /// <returns>是否导出成功</returns>
        private bool ExportToCsvFile(IWin32Window owner, IEnumerable<Keyword> values)
        {
            string filePath = this.GetFileSavePath(
                owner,
                "请选择需要保存的CSV文件路径",
                "CSV",
                "CSV文件（*.CSV）|*.CSV");

            // A null path means the dialog was cancelled, so the method returns before any file is
            // created.
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            // FileMode.Create truncates an existing file, because the dialog has already asked
            // before overwriting. The writers are disposed in reverse order, which flushes all
            // rows to disk before the method returns true.
            using (Stream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            using (TextWriter writer = new StreamWriter(stream, System.Text.Encoding.Default))
            using (var csvWriter = new CsvHelper.CsvWriter(writer))
            {
                // The header has four columns. Each keyword row below writes its fields in the
                // same order: Word, TypeDescription, Weight, Degree.
                csvWriter.WriteField("关键词");
                csvWriter.WriteField("词性");
                csvWriter.WriteField("权重");
                csvWriter.WriteField("词率");
                csvWriter.NextRecord();

                foreach (var keyword in values)
                {
                    csvWriter.WriteField(keyword.Word);
                    csvWriter.WriteField(keyword.TypeDescription);
                    csvWriter.WriteField(keyword.Weight);
                    csvWriter.WriteField(keyword.Degree);
                    csvWriter.NextRecord();
                }
            }

            return true;
        }

        /// <summary>
        /// 导出关键字到Excel的XLSX文件
        /// </summary>
        /// <param name="owner">打开文件保存对话窗口时需要的父级窗口参数</param>
        /// <param name="values">关键字列表</param>
        /// <returns>是否导出成功</returns>
        private bool ExportToXlsxFile(IWin32Window owner, IEnumerable<Keyword> values)
        {
            string filePath = this.GetFileSavePath(
                owner,
                "请选择需要保存的Excel文件路径",
                "XLSX",
                "Excel文件（*.XLSX）|*.XLSX");

            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// 打开文件保存对话窗口
        /// </summary>
        /// <param name="owner">打开文件保存对话窗口时需要的父级窗口参数</param>
        /// <param name="title">打开的对话窗口标题</param>
        /// <param name="defaultExt">文件默认扩展名</param>
        /// <param name="filter">保存文件的扩展名过滤器</param>
        /// <returns>文件保存路径</returns>
        private string GetFileSavePath(IWin32Window owner, string title, string defaultExt, string filter)
        {
            // The first dialog of the process opens at the desktop. Later dialogs open in the
            // folder of the previously saved file.
            var initialDirectory = string.IsNullOrEmpty(lastDirectory)
                ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
                : lastDirectory;

            // The suggested name is a fixed prefix followed by the current local time as a
            // 14-digit yyyyMMddHHmmss stamp.
            var saveFileDialog = new SaveFileDialog
            {
                Title = title,
                DefaultExt = defaultExt,
                Filter = filter,
                InitialDirectory = initialDirectory,
                OverwritePrompt = true,
                FileName = string.Format("关键词列表 {0:yyyyMMddHHmmss}", DateTime.Now),
            };

            // Any result other than OK yields null, which the exporters treat as nothing exported.
            if (saveFileDialog.ShowDialog(owner) != DialogResult.OK)
            {
                return null;
            }

            var filePath = saveFileDialog.FileName;

            // The folder is stored only after a confirmed choice, so cancelling keeps the earlier
            // folder.
            lastDirectory = Path.GetDirectoryName(filePath);

            return filePath;
        }

        /// <summary>
        /// 转换字符串为文件保存类型
        /// </summary>
        /// <param name="fileType">代表文件类型的字符串</param>
        /// <returns>文件保存类型</returns>
        private SaveFileType ParseSaveFileType(string fileType)
        {
            SaveFileType saveFileType;
            // The true argument makes matching case-insensitive, so "csv" and "CSV" both give Csv.
            // A null or unknown name fails and throws here.
            if (!Enum.TryParse(fileType, true, out saveFileType))
            {
                throw new NotSupportedException(
                    string.Format("不支持的导出文件类型：{0}", fileType));
            }

            return saveFileType;
        }

        /// <summary>
        /// 保存文件类型的枚举
        /// </summary>
        public enum SaveFileType
        {
            /// <summary>
            /// CSV 格式
            /// </summary>
            Csv,

            /// <summary>
            /// Excel 格式
            /// </summary>
            Xlsx,
        }
    }
}
