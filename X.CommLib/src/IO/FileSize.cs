/*
 * Reports the size of one file path, which is fixed at construction, either as a byte count or as
 * text produced by the Windows Shlwapi StrFormatByteSize call. CountSize throws
 * FileNotFoundException when the path is null, empty or not an existing file. TryCountSize checks
 * Exists first and returns 0 in those cases instead.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace X.CommLib.IO
{
    public class FileSize
    {

        /// <summary>
        /// The native call writes its text into the caller's buffer, up to the capacity passed as
        /// bufferSize.
        /// </summary>
        [DllImport("Shlwapi.dll", CharSet = CharSet.Auto)] 
        static extern long StrFormatByteSize(long fileSize, [MarshalAs(UnmanagedType.LPTStr)]StringBuilder buffer, int bufferSize);

        public FileSize(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; private set; }

        public long CountSize()
        {
            return CountSize(FilePath);
        }

        public long TryCountSize()
        {
            if (!Exists())
            {
                return 0;
            }
            return CountSize();
        }

        public virtual bool Exists()
        {
            return IsExists(FilePath);
        }

        static bool IsExists(string filePath)
        {
            return !String.IsNullOrEmpty(filePath) && File.Exists(filePath);
        }

        /// <summary>
        /// Overrides replace how the length is obtained; both CountSize and TryCountSize reach it
        /// through the parameterless CountSize.
        /// </summary>
        protected virtual long CountSize(string filePath)
        {
            if (!IsExists(filePath))
            {
                throw new FileNotFoundException("文件不存在", filePath);
            }
            FileInfo fileInfo = new FileInfo(filePath);
            return fileInfo.Length;
        }

        public string CountFormatSize()
        {
            return GetFormatSize(CountSize());
        }

        public static string GetFormatSize(long size)
        {
            StringBuilder buffer = new StringBuilder(256);
            StrFormatByteSize(size, buffer, 256);
            return buffer.ToString();
        }
    
    }
}
