using System.IO;
using System.Windows.Forms;

namespace X.CommLib.Ctrl.Forms.OpenFolderDialogs
{
    /// <summary>Asks the user for a folder, through a <see cref="FolderBrowserDialog"/>.</summary>
    public class OpenFolderDialog
    {
        public string Title { get; set; }

        /// <summary>The folder the dialog opens at.</summary>
        public string InitialFolder { get; set; }

        /// <summary>The folder the dialog opens at when <see cref="InitialFolder"/> does not exist.</summary>
        public string DefaultFolder { get; set; }

        /// <summary>The chosen folder, after the dialog returned OK.</summary>
        public string Folder { get; private set; }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = Title;
                dialog.SelectedPath = Directory.Exists(InitialFolder) ? InitialFolder : DefaultFolder;
                var result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                {
                    Folder = dialog.SelectedPath;
                }

                return result;
            }
        }
    }
}
