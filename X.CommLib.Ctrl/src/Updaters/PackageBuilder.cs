/*
 * Builds an update package from a directory tree, and later restores and verifies its files.
 * Building walks the source tree into FileItem records with relative names and sizes, then
 * computes an MD5 check code from each original file. It then zips each file into the target
 * directory under the same relative path, recording the archive name as the item's Uri and the
 * format as its Compression. Unpacking reverses this per item: it resolves Uri under the package
 * directory and Name under the output directory, rejects paths that leave either one, extracts or
 * copies the file, and compares it with the stored size and check code. Size and check code both
 * come from the uncompressed source, so verification after extraction compares like with like.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using X.CommLib.Logs;
using X.CommLib.Miscellaneous;
using X.CommLib.Threader;
using Ionic.Zip;

namespace X.CommLib.Ctrl.Updaters
{
    /// <summary>
    /// Holds no state between calls, so one instance can build and unpack repeatedly. Every
    /// per-file step works by mutating the FileItem objects passed in.
    /// </summary>
    public class PackageBuilder : NormalLogginger
    {
        /// <summary>
        /// The file name under which UpdateProcess saves the downloaded package's index inside its
        /// run folder.
        /// </summary>
        public const string DefaultIndex = "SRPUpdate.xml";
        /// <summary>
        /// 从指定的目录结构生成升级文件包
        /// </summary>
        /// <param name="indexPath">SRPUpdate.xml文件存储路径</param>
        /// <param name="source">所有文件的根目录</param>
        /// <param name="target">升级文件存放目录</param>
        /// <param name="packageInfo">包信息</param>
        /// <returns></returns>
        public Package BuildPackage(string indexPath, string source, string target, PackageInfo packageInfo)
        {
            // Building runs first, so the index is written only after every file has been copied
            // and each item's Uri, Compression and CheckCode are set. A failure while building
            // leaves no index file.
            var package = BuildPackage(source, target, packageInfo);
            package.SaveConfig(indexPath);
            return package;
        }

        /// <summary>
        /// The order of steps matters. The run programs are checked before any file is copied, and
        /// check codes are computed from the source files. Items go into the Package only after
        /// CopyFiles has filled in their Uri and Compression. A missing source or an empty target
        /// throws FileNotFoundException, while the target folders themselves are created per file
        /// as needed.
        /// </summary>
        public Package BuildPackage(string source, string target, PackageInfo packageInfo)
        {
            if (string.IsNullOrEmpty(source) || !Directory.Exists(source)) throw new FileNotFoundException("升级包源目录不存在", source);
            if (string.IsNullOrEmpty(target)) throw new FileNotFoundException("升级包目录未定义");

            // Both run programs are paths relative to source. Null or empty means there is no
            // program and passes the check; any other value must name an existing file.
            VerifyRunApp(source, packageInfo.RunAfterUpdate);
            VerifyRunApp(source, packageInfo.RunBeforeUpdate);

            // The empty relative path marks the root, so top-level files get bare names.
            var fileItems = ScanFiles(source, string.Empty);
            CreateCheckCodes(source, fileItems, CheckCode.CheckCodeType.Md5);
            CopyFiles(source, target, fileItems, FileItem.CompressFormat.Zip);
            var package = new Package(packageInfo);
            package.AddFileItems(fileItems);
            return package;
        }

        /// <summary>
        /// Names the item by its path relative to the scanned root. For example, a file sub\a.dll
        /// found while scanning with relativePath sub becomes sub\a.dll. GetFileName returns empty
        /// only for a path ending in a separator, which is rejected.
        /// </summary>
        FileItem CreateFileItem(string file, string relativePath)
        {
            var fileName = Path.GetFileName(file);
            if (string.IsNullOrEmpty(fileName)) throw new FileNotFoundException("升级文件不存在", file);

            var name = string.IsNullOrEmpty(relativePath) ? fileName : Path.Combine(relativePath, fileName);
            var fileItem = new FileItem(name)
                               {
                                   Size = FileItem.GetFileSize(file)
                               };
            return fileItem;
        }

        void VerifyRunApp(string source, string runApp)
        {
            if (string.IsNullOrEmpty(runApp)) return;
            var appPath = Path.Combine(source, runApp);
            if (!File.Exists(appPath)) throw new FileNotFoundException("安装运行文件不存在", appPath);
        }

        /// <summary>
        /// 解包文件
        /// </summary>
        /// <param name="packageDir"></param>
        /// <param name="unpackageDir"></param>
        /// <param name="fileItems"></param>
        public void UnpackFileItems(string packageDir, string unpackageDir, FileItem[] fileItems)
        {
            // Items are processed in array order, and processing stops at the first exception.
            // Files written before that point stay in the output directory.
            Array.ForEach(fileItems
                           , fileItem => UnpackFile(packageDir, unpackageDir, fileItem));
        }

        /// <summary>
        /// Uri locates the stored file inside the package directory, while Name gives its place in
        /// the output. Both are checked against their roots before anything is read or written, so
        /// an item resolving outside either directory throws ApplicationException without touching
        /// any file. Size and check code are verified on the file actually written.
        /// </summary>
        void UnpackFile(string packageDir, string unpackageDir, FileItem fileItem)
        {
            var sourcePath = Path.Combine(packageDir, fileItem.Uri);
            var targetPath = Path.Combine(unpackageDir, fileItem.Name);
            VerifyPathInDirectory(packageDir, sourcePath);
            VerifyPathInDirectory(unpackageDir, targetPath);

            var realTargetPath= UnpackFile(sourcePath, targetPath, fileItem.Compression);
            VerifyFileSize(realTargetPath, fileItem.Size);
            VerifyFileCheckCode(realTargetPath, fileItem.CheckCode);
        }

        /// <summary>
        /// An empty directory stands for the current working directory. The trailing separator is
        /// appended so that a base of D:\pkg does not accept D:\pkg2\a.dll, which shares the prefix
        /// without being inside it. GetFullPath resolves any .. segments before the comparison, and
        /// the comparison ignores case.
        /// </summary>
        void VerifyPathInDirectory(string directory, string path)
        {
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory);
            var separator = Path.DirectorySeparatorChar.ToString();
            if (!basePath.EndsWith(separator)) basePath += separator;
            var fullPath = Path.GetFullPath(path);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new ApplicationException(string.Format("文件路径超出目录范围：{0}", path));
        }

        /// <summary>
        /// An empty stored check code turns the check off. Otherwise the file is hashed again with
        /// the stored algorithm, and any difference throws.
        /// </summary>
        void VerifyFileCheckCode(string targetPath, CheckCode checkCode)
        {
            if (checkCode.IsEmpty) return;
            var newCheckCode = FileItem.GetFileCheckCode(targetPath, checkCode.Type);
            if (checkCode.CompareTo(newCheckCode) != 0)
            {
                throw new ApplicationException("文件验证码校验失败");
            }
        }

        void VerifyFileSize(string targetPath, long size)
        {
            // A stored size of 0 means no size check at all, whatever the extracted file's length.
            if (size == 0) return;
            var fileInfo = new FileInfo(targetPath);
            if (fileInfo.Length != size)
            {
                throw new ApplicationException(string.Format("文件大小校验失败", size, fileInfo.Length));
            }
        }

        /// <summary>
        /// Returns targetPath unchanged. For None, missing parent folders are created and an
        /// existing file is overwritten. For Zip, the extracted file lands at targetPath because
        /// CopyUnzipFile extracts into its folder under its file name. Any other format throws
        /// NotSupportedException.
        /// </summary>
        string UnpackFile(string sourcePath,string targetPath, FileItem.CompressFormat compression)
        {
            switch (compression)
            {
                case FileItem.CompressFormat.None:
                    CreateDirectory(targetPath);
                    File.Copy(sourcePath, targetPath, true);
                    break;
                case FileItem.CompressFormat.Zip:
                    CopyUnzipFile(sourcePath, targetPath);
                    break;
                default:
                    throw new NotSupportedException(string.Format("不支持的压缩格式：{0}",compression));
            }
            return targetPath;
        }

        /// <summary>
        /// The entry is looked up by the target's bare file name, matching how CopyZipFile stores
        /// each file at the archive root. Example: Name bin\a.dll was packed as bin\a.dll.zip
        /// holding entry a.dll, which is extracted into the bin folder of the output, overwriting
        /// any existing file. Both sides open archives with Encoding.Default for entry names.
        /// </summary>
        void CopyUnzipFile(string sourcePath, string targetPath)
        {
            var sourceFileName = Path.GetFileName(targetPath);
            var outputFolder = Path.GetDirectoryName(targetPath);

            using (var zip = new ZipFile(sourcePath, Encoding.Default))
            {
                var entry = zip[sourceFileName];
                if (entry == null) throw new ApplicationException(string.Format("在{0}中未找到打包文件{1}",sourcePath,sourceFileName));
                entry.Extract(outputFolder, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        void CopyFiles(string source, string target, FileItem[] fileItems, FileItem.CompressFormat compress)
        {
            Array.ForEach(fileItems
                , fileItem => CopyFile(source, target, fileItem, compress));
        }

        /// <summary>
        /// Records the chosen format on the item before copying. Uri then receives the path,
        /// relative to target, of what was written. BuildPackage always passes Zip here.
        /// </summary>
        void CopyFile(string source, string target, FileItem fileItem, FileItem.CompressFormat compress)
        {
            fileItem.Compression = compress;
            switch (compress)
            {
                case FileItem.CompressFormat.None:
                    fileItem.Uri = CopyFile(source, target, fileItem);
                    break;
                case FileItem.CompressFormat.Zip:
                    fileItem.Uri = CopyZipFile(source, target,fileItem);
                    break;
                default:
                    throw new NotSupportedException("不支持的压缩类型");
            }
        }

        /// <summary>
        /// Each file gets its own archive, named after its relative name plus .zip, so sub\a.dll
        /// becomes sub\a.dll.zip under target. The empty archive folder given to AddFile puts the
        /// entry at the archive root under its bare file name, which is what CopyUnzipFile looks
        /// up.
        /// </summary>
        string CopyZipFile(string source, string target, FileItem fileItem)
        {
            var sourceFileName = fileItem.Name;
            var targetFileName = string.Format("{0}.zip", sourceFileName);

            var sourceFilePath = Path.Combine(source, sourceFileName);
            var targetFilePath = Path.Combine(target, targetFileName);

            CreateDirectory(targetFilePath);
            using (var zip = new ZipFile(Encoding.Default))
            {
                zip.AddFile(sourceFilePath, string.Empty);
                zip.Save(targetFilePath);
            }
            return targetFileName;
        }

        /// <summary>
        /// Takes a file path and makes sure its parent folder exists, including any missing
        /// ancestors. A path with no folder part leaves nothing to create.
        /// </summary>
        void CreateDirectory(string filePath)
        {
            var directory = Path.GetDirectoryName(filePath);
            if (string.IsNullOrEmpty(directory)) return;
            if (Directory.Exists(directory)) return;
            Directory.CreateDirectory(directory);
        }

        /// <summary>
        /// Copies without compression, keeping the same relative path on both sides and overwriting
        /// an existing target. The returned Uri therefore equals the item's Name.
        /// </summary>
        string CopyFile(string source, string target, FileItem fileItem)
        {
            var name = fileItem.Name;
            var sourcePath = Path.Combine(source, name);
            var targetPath = Path.Combine(target, name);
            
            CreateDirectory(targetPath);
            File.Copy(sourcePath, targetPath, true);
            return name;
        }

        /// <summary>
        /// Walks the tree recursively, depth first, listing a folder's own files before those of
        /// its subfolders. Each level adds one folder name to relativePath, so x\y\f.txt under
        /// source is named x\y\f.txt. Empty folders produce no items and so are not recreated when
        /// unpacking.
        /// </summary>
        FileItem[] ScanFiles(string source, string relativePath)
        {
            var fileItems = new List<FileItem>();
            var files = Directory.GetFiles(source);
            Array.ForEach(files
                           , file => fileItems.Add(this.CreateFileItem(file, relativePath)));

            var directories = Directory.GetDirectories(source);
            foreach(var directory in directories)
            {
                var dirName = Path.GetFileName(directory);
                if (string.IsNullOrEmpty(dirName)) throw new NotSupportedException(string.Format("无法从以下路径获取目录名：{0}", directory));

                var relativeDir = string.IsNullOrEmpty(relativePath) ? dirName : Path.Combine(relativePath, dirName);
                var items = ScanFiles(directory, relativeDir);
                fileItems.AddRange(items);
            }

            return fileItems.ToArray();
        }

        void CreateCheckCodes(string source, FileItem[] fileItems, CheckCode.CheckCodeType codeType)
        {
            Array.ForEach(fileItems
               , fileItem => SetFileItemCheckCode(source, fileItem, codeType));
        }

        /// <summary>
        /// Hashes the original source file, found through the item's relative name, not the archive
        /// that is written afterwards.
        /// </summary>
        void SetFileItemCheckCode(string source, FileItem fileItem, CheckCode.CheckCodeType codeType)
        {
            var filePath = Path.Combine(source, fileItem.Name);
            fileItem.CheckCode = FileItem.GetFileCheckCode(filePath, codeType);
        }
    }
}
