/*
 * Packs an application directory into a zip whose name joins zipName and the version of the
 * application file, for example "Tool 1.2.0.0.zip" for version 1.2.0.0. The zip goes to the
 * desktop when no target folder is given. An existing zip of that name is deleted first, and the
 * entries are stored under a folder named zipName with UTF-8 names.
 */
using System;
using Ionic.Zip;
using System.IO;
using System.Text;
using X.CommLib.Miscellaneous;

namespace X.CommLib.PublishTools
{
    public class PublishFileZiper
    {
        public void Zip(string appName, string appDirectory, string zipName, string zipDirctory=null)
        {
            if (String.IsNullOrEmpty(zipDirctory))
            {
                zipDirctory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }

            string appFullName = Path.Combine(appDirectory, appName);
            Version version = ProductAppInfo.GetFileVersion(appFullName);
            string zipFileName = string.Format("{0} {1}.zip", zipName, version);
            string zipFilePath = Path.Combine(zipDirctory, zipFileName);
            if (File.Exists(zipFilePath))
            {
                File.Delete(zipFilePath);
            }

            using (ZipFile zip = new ZipFile(zipFilePath, Encoding.UTF8))
            {
                zip.AddDirectory(appDirectory, zipName);
                zip.Save();
            }
        }
    }
}
