using System.Diagnostics;
using System.IO;

namespace X.CommLib.Ctrl.Forms
{
    public static class ExplorerHelper
    {
        /// <summary>
        /// Opens the folder in the system's file manager. A missing folder throws
        /// <see cref="DirectoryNotFoundException"/>.
        /// </summary>
        public static void OpenDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                throw new DirectoryNotFoundException(path);
            }

            Process.Start(path);
        }
    }
}
