/*
 * Uses the shell and Notepad for manual steps. One method opens a fixed list of entries and a text
 * file written to the desktop; the other lets a user edit text in Notepad and returns what was
 * saved.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace X.CommLib.PublishTools
{
    /// <summary>
    /// 记事本编辑器
    /// </summary>
    public class NotepadEditor
    {
        /// <summary>
        /// Each list entry is handed to the shell. The message is then written to &lt;title&gt;.txt
        /// on the desktop, overwriting any file of that name, and opened with its associated
        /// program; nothing waits for these processes.
        /// </summary>
        public void ShowAuthSoftInfo(string title,string message)
        {
            string[] urls = new string[] { 
                "http://open.soft.360.cn/"
                ,"http://rz.ijinshan.com/",
            };
            Array.ForEach(urls, s =>
            {
                Process.Start(s);
            });

            string txtPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop),string.Format("{0}.txt",title));
            File.WriteAllText(txtPath, message);
            Process.Start(txtPath);
        }
        /// <summary>
        /// 使用记事本编辑器编辑内容
        /// </summary>
        /// <param name="message">编辑内容</param>
        /// <returns>编辑后的内容</returns>
        public string Edit(string message)
        {
            // A null message is edited as empty text.
            message = message ?? string.Empty;
            string tempFile = Path.GetTempFileName();
            try
            {
                File.WriteAllText(tempFile, message);
                using (Process process = Process.Start("Notepad.exe", tempFile))
                {
                    if (process == null)
                    {
                        throw new NotSupportedException("无法控制记事本");
                    }
                    // Blocks until Notepad closes. If the user does not save, the text written
                    // before is read back unchanged.
                    process.WaitForExit();
                }

                return File.ReadAllText(tempFile);
            }
            finally
            {
                // The temporary file is removed in every case, including when Notepad cannot be
                // started.
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
            }
        }
    }
}
