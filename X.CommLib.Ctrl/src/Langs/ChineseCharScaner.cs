/*
 * Scans C# source files for runs of Chinese characters and writes them to a CSV report.
 * ScanDirectory walks a folder tree and calls ScanSourceFile for each file. ScanSourceFile detects
 * the encoding, blanks out comments and test methods, and hands both the blanked and the untouched
 * text to ScanSourceContent. That method pairs the two line by line: hits are found in the blanked
 * text, while the untouched line decides whether a hit is skipped and is kept for the report.
 * SaveReportItems then appends the items as rows, and progress is posted through
 * PostLoggingMessage from the base class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CsvHelper;
using X.CommLib.Logs;
using X.CommLib.Ctrl.Properties;

namespace X.CommLib.Ctrl.Langs
{
    public class ChineseCharScaner : NormalLogginger
    {
        /// <summary>
        /// Deletes any existing report on the desktop so that the appending writer in
        /// SaveReportItems starts from an empty file.
        /// </summary>
        public static string GetReportDefaultFilePath()
        {
            var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var reportFile = Path.Combine(folderPath, Resources.ChineseCharScaner_OutputFileName);
            if (File.Exists(reportFile))
            {
                File.Delete(reportFile);
            }

            return reportFile;
        }

        /// <summary>
        /// Opens the file in append mode, so repeated calls add rows after earlier ones, and no
        /// header row is written. Each row holds directory name, file name, line number, found
        /// text, the trimmed source line and the full path, in that order.
        /// </summary>
        public void SaveReportItems(IEnumerable<ReportItem> reportItems, string reportFile)
        {
            using (TextWriter textWriter = new StreamWriter(reportFile, true, Encoding.Default))
            {
                using (var csvWriter = new CsvWriter(textWriter))
                {
                    foreach (var reportItem in reportItems)
                    {
                        csvWriter.WriteField(reportItem.DirectoryName);
                        csvWriter.WriteField(reportItem.SourceFileName);
                        csvWriter.WriteField(reportItem.Line);
                        csvWriter.WriteField(reportItem.ChineseString);
                        csvWriter.WriteField(reportItem.OriginalLine.Trim());
                        csvWriter.WriteField(reportItem.SourceFile);
                        csvWriter.NextRecord();
                    }
                }
            }
        }

        /// <summary>
        /// Recursion is depth-first: the .cs files of a folder come before those of its subfolders,
        /// and all results are gathered into one list.
        /// </summary>
        public IEnumerable<ReportItem> ScanDirectory(string sourceDirectory)
        {
            PostLoggingMessage(string.Format(Resources.ChineseCharScaner_ScanDirectoryStart, sourceDirectory));
            var reportItems = new List<ReportItem>();
            var sourceFiles = Directory.GetFiles(sourceDirectory, "*.cs");
            Array.ForEach(sourceFiles, file => { reportItems.AddRange(ScanSourceFile(file)); });

            var subDirectories = Directory.GetDirectories(sourceDirectory);
            Array.ForEach(subDirectories, directory => { reportItems.AddRange(ScanDirectory(directory)); });
            return reportItems;
        }

        /// <summary>
        /// Both texts must split into the same number of lines, because index i in one is taken as
        /// the same source line in the other; this holds as long as blanking keeps every line
        /// break. Reported line numbers are 1-based.
        /// </summary>
        public ReportItem[] ScanSourceContent(string content, string originalContent)
        {
            var lines = ReadAllLines(content);
            var origLines = ReadAllLines(originalContent);

            if (lines.Length != origLines.Length)
            {
                throw new NotSupportedException(Resources.ChineseCharScaner_CodeLineInconsistent);
            }

            var reportItems = new List<ReportItem>();
            for (var i = 0; i < lines.Length; i++)
            {
                var line = lines[i];
                var chineseText = GetChineseString(line);

                if (!string.IsNullOrWhiteSpace(chineseText))
                {
                    var origLine = origLines[i];

                    if (!NeedHideLine(origLine))
                    {
                        var reportItem = new ReportItem {Line = i + 1, ChineseString = chineseText, OriginalLine = origLine};
                        reportItems.Add(reportItem);
                    }
                }
            }

            return reportItems.ToArray();
        }

        public ReportItem[] ScanSourceFile(string sourceFile)
        {
            this.PostLoggingMessage(string.Format(Resources.ChineseCharScaner_ScanSourceFileStart, sourceFile));

            // Keeps only the last folder name, so a file at C:\src\Forms\a.cs gets "Forms".
            var directoryName = Path.GetDirectoryName(sourceFile);
            if (!string.IsNullOrWhiteSpace(directoryName))
            {
                directoryName = Path.GetFileName(directoryName);
            }

            using (var fileStream = File.OpenRead(sourceFile))
            {
                var readeEncoding = GetStreamEncoding(fileStream);

                // The true flag lets a byte order mark override the detected encoding.
                using (var textReader = new StreamReader(fileStream, readeEncoding, true))
                {
                    var originalContent = textReader.ReadToEnd();
                    var content = FormatSourceComment(originalContent);

                    var items = ScanSourceContent(content, originalContent);

                    // ScanSourceContent fills only line, text and original line; path and folder
                    // name are added here.
                    Array.ForEach(items, item => item.SourceFile = sourceFile);
                    Array.ForEach(items, item => item.DirectoryName = directoryName);
                    return items;
                }
            }
        }

        public class ReportItem
        {
            public string ChineseString { get; set; }

            public string DirectoryName { get; set; }

            public int Line { get; set; }

            public string OriginalLine { get; set; }

            public string SourceFile { get; set; }

            public string SourceFileName
            {
                get
                {
                    var sourceFile = SourceFile;
                    if (!string.IsNullOrWhiteSpace(sourceFile))
                    {
                        return Path.GetFileName(sourceFile);
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Feeds the whole stream to the Ude detector and falls back to Encoding.Default when no
        /// charset is recognised. The finally block restores the position so the caller's reader
        /// starts where it was.
        /// </summary>
        private static Encoding GetStreamEncoding(FileStream fileStream)
        {
            var originalPosition = fileStream.Position;
            try
            {
                fileStream.Position = 0;

                var detector = new Ude.CharsetDetector();
                detector.Feed(fileStream);
                detector.DataEnd();
                return detector.Charset == null ? Encoding.Default : Encoding.GetEncoding(detector.Charset);
            }
            finally
            {
                fileStream.Position = originalPosition;
            }
        }

        private string FormatSourceComment(string content)
        {
            MatchEvaluator replaceFunc = match =>
            {
                // Comments become spaces of the same length, keeping CR and LF. Line count and
                // column positions therefore stay the same. String and char literals stay as they are.
                if (match.Value[0] == '"' || match.Value[0] == '@' || match.Value[0] == '\'') return match.Value;
                var arr = Array.ConvertAll(match.Value.ToCharArray(), c => c == '\r' || c == '\n' ? c : ' ');
                return new string(arr);
            };
            // The alternatives match, in order, char literals, verbatim strings, regular strings
            // on one line, line comments and block comments. Singleline lets block comments span
            // lines, and Multiline makes $ end a line comment. Because literals are matched as
            // whole units, a // inside a string is never taken as a comment. A seven-character
            // comment such as // note becomes seven spaces.
            content = Regex.Replace(content, @"('(\\.|[^'\\])')|(@""(""""|[^""])*"")|(""(\\.|[^""\\\r\n])*"")|(//.*?$)|(/\*.*?\*/)", replaceFunc,
                RegexOptions.Multiline | RegexOptions.Singleline);
            // Blanks whole methods whose name starts with Test, including the parameter list and
            // body. The Open balancing group counts braces, so nested blocks inside the body are
            // matched up to the method's own closing brace. Such matches start with a word
            // character, so replaceFunc blanks them instead of keeping them.
            content = Regex.Replace(content,
                @"(\w+ )*\w+ Test\w*\s*\(.*?\)\W*{[^{}]*(((?'Open'{)[^{}]*)+((?'-Open'})[^{}]*)+)*(?(Open)(?!))}",
                replaceFunc,
                RegexOptions.Multiline | RegexOptions.Singleline);

            return content;
        }

        private string GetChineseString(string line)
        {
            var chineseStrings = new List<string>();

            // U+4E00 to U+9FA5 lies in the CJK Unified Ideographs block; each unbroken run of such
            // characters is one match.
            for (var match = Regex.Match(line, @"[\u4e00-\u9fa5]+", RegexOptions.Multiline | RegexOptions.Singleline);
                match.Success;
                match = match.NextMatch())
            {
                chineseStrings.Add(match.Value);
            }

            // Runs are joined with " # ", so two runs A and B give "A # B". A line without any run
            // gives the empty string, which the caller skips.
            return string.Join(" # ", chineseStrings);
        }

        /// <summary>
        /// Skips blank lines and lines that, after trimming, start with Debug., Trace., # or
        /// [Obsolete, so hits on those lines stay out of the report.
        /// </summary>
        private bool NeedHideLine(string originalLine)
        {
            var line = originalLine.Trim();
            if (line.Length == 0)
            {
                return true;
            }

            var hideLineStartList = new[] {"Debug.", "#", "[Obsolete", "Trace."};
            return hideLineStartList.Any(startStr => line.Trim().StartsWith(startStr));
        }

        /// <summary>
        /// StringReader.ReadLine splits on CR, LF or CRLF and drops the terminators, and a trailing
        /// line break does not add an extra empty line.
        /// </summary>
        private string[] ReadAllLines(string content)
        {
            var lineList = new List<string>();
            using (var textReader = new StringReader(content))
            {
                for (;;)
                {
                    var readLine = textReader.ReadLine();
                    if (readLine == null)
                    {
                        break;
                    }
                    lineList.Add(readLine);
                }
            }

            return lineList.ToArray();
        }
    }
}
