/*
 * Runs the external file synchronization tool on its configuration files. Sync(configPath, pairs)
 * is the single launch point: it accepts only .ffs_batch files and blocks until the process exits.
 * It starts either the tool's executable, found through FreeFileSyncPath or the registry, or the
 * file itself through its shell association. SyncGuiConfig copies a .ffs_gui file to a temporary
 * batch file, rewrites it into batch form and runs it. The directory overload writes a built-in
 * batch template to the temp folder and passes the two folders as environment variables. Temporary
 * batch files are deleted in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Collections;
using System.Xml.XPath;
using System.Xml;

namespace X.CommLib.PublishTools
{
    /// <summary>
    /// FreeFileSync命令派发
    /// </summary>
    public class FreeFileSyncRuner
    {
        /// <summary>
        /// FreeFileSync路径
        /// </summary>
        public string FreeFileSyncPath { get; set; }

        /// <summary>
        /// 获取FreeFileSync执行路径
        /// </summary>
        /// <returns></returns>
        public string GetFreeFileSyncPath()
        {
            // An explicitly set FreeFileSyncPath wins and is returned without checking that the
            // file exists; Sync makes that check.
            string path = FreeFileSyncPath;
            if (!string.IsNullOrEmpty(path))
            {
                return path;
            }
            //查询注册表
            using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\FreeFileSync"))
            {
                // Looks only under the Wow6432Node path of HKLM. Returns null when the key or its
                // InstallDir value is absent, and Sync then falls back to opening the file by
                // association.
                if (baseKey == null)
                {
                    return null;
                }
                
                object installDir = baseKey.GetValue("InstallDir");
                return installDir == null ? null : Path.Combine(installDir.ToString(),"FreeFileSync.exe");
            }
        }

        /// <summary>
        /// 同步配置文件
        /// </summary>
        /// <param name="configPath">配置文件路径(支持gui和批处理</param>
        /// <param name="variables">环境变量</param>
        public void SyncGuiConfig(string configPath,IDictionary<string,string> variables=null)
        {
            if(!File.Exists(configPath))
            {
                throw new FileNotFoundException("同步配置文件不存在",configPath);
            }

            string extName = Path.GetExtension(configPath);
            string sourceDirectory = Path.GetDirectoryName(configPath);
            // Only .ffs_gui is accepted here, compared case-insensitively; batch files go straight
            // to Sync.
            if (string.Compare(extName,".ffs_gui",StringComparison.OrdinalIgnoreCase)!=0)
            {
                throw new NotSupportedException(string.Format("当前仅支持{0}界面同步文件，自动同步请调用Sync", ".ffs_gui"));
            }

            //缓存为临时文件
            string batchConfig = string.Format("{0}.ffs_batch", Path.GetRandomFileName());
            // The temporary copy sits beside the original under a random name ending in
            // .ffs_batch. With no directory in configPath it lands relative to the current
            // directory.
            string batchPath = (string.IsNullOrEmpty(sourceDirectory)) ? batchConfig : Path.Combine(sourceDirectory, batchConfig);
            // This check stays outside the try, so an existing file found here is not deleted by
            // the finally block.
            if (File.Exists(batchPath))
            {
                throw new ApplicationException(string.Format("自动处理文件已经存在。{0}",batchPath));
            }

            try
            {
                // The original GUI file is never modified; only the copy is converted and run. The
                // copy is removed even if conversion or the sync throws.
                File.Copy(configPath, batchPath);
                //转换格式
                ConvertGuiToBatchConfig(batchPath);
                Sync(batchPath, variables);
            }
            finally
            {
                File.Delete(batchPath);
            }
        }

        /// <summary>
        /// Flattens the dictionary into an array for the params overload. Null becomes an empty
        /// array, so no variables are set and the shell launch stays in use.
        /// </summary>
        public void Sync(string configPath, IDictionary<string, string> variables)
        {
            KeyValuePair<string,string>[] variablePairs;
            if (variables == null)
            {
                variablePairs = new KeyValuePair<string,string>[] { };
            }
            else
            {
                variablePairs = new KeyValuePair<string, string>[variables.Count];
                variables.CopyTo(variablePairs, 0);
            }
            
            this.Sync(configPath, variablePairs);
        }
        /// <summary>
        /// 同步配置文件(仅支持批处理╯执行)
        /// </summary>
        /// <param name="configPath">配置文件路径(仅仅支持批处理</param>
        /// <param name="variables">环境变量</param>
        public void Sync(string configPath, params KeyValuePair<string,string>[] variables)
        {
            if (!File.Exists(configPath))
            {
                throw new FileNotFoundException("同步配置文件不存在", configPath);
            }

            string extName = Path.GetExtension(configPath);
            // Only .ffs_batch files are run here; GUI files must first be converted by
            // SyncGuiConfig.
            if (string.Compare(extName,".ffs_batch",StringComparison.OrdinalIgnoreCase)!=0)
            {
                throw new NotSupportedException(string.Format("当前仅支持{0}自动同步文件", ".ffs_batch"));
            }

            string appPath = configPath;//直接执行配置文件，否则会启动界面
            // By default the batch file itself is started with no arguments, and the shell opens
            // it with its associated program.
            string config = string.Empty;
            string workingDirectory = Path.GetDirectoryName(configPath);

            {
                string freefilesyncPath = GetFreeFileSyncPath();
                // The executable is used only when it exists. The config path is quoted so that a
                // path with spaces reaches it as one argument.
                if(!string.IsNullOrEmpty(freefilesyncPath) && File.Exists(freefilesyncPath))
                {
                    appPath =freefilesyncPath;
                    config = string.Format("\"{0}\"", configPath);
                }
                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = appPath,
                    Arguments = config,
                };
                // Runs the process in the configuration's folder; an empty directory leaves the
                // working directory at its default.
                if(!string.IsNullOrEmpty(workingDirectory))
                {
                    startInfo.WorkingDirectory = workingDirectory;
                }
                //envirment viariables
                if(variables.Length>0)
                {
                    // Environment variables only reach the child when the shell is not used, so
                    // supplying any turns UseShellExecute off.
                    startInfo.UseShellExecute = false;
                    if (appPath == configPath)
                    {
                        // Without the shell a document cannot start: cmd's start opens it by its
                        // file type, waits for it and hands the variables on.
                        startInfo.FileName = "cmd.exe";
                        startInfo.Arguments = string.Format("/c start \"\" /wait \"{0}\"", configPath);
                    }
                    // EnvironmentVariables starts as a copy of this process's environment, and
                    // each pair overwrites any inherited variable of the same name.
                    Array.ForEach(variables, pair =>
                    {
                        startInfo.EnvironmentVariables[pair.Key] = pair.Value;
                    });
                }

                // Blocks the calling thread until the tool, or cmd when used, exits. No timeout is
                // applied and the exit code is not read.
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                }
            }
        }
        /// <summary>
        /// 执行目录同步
        /// </summary>
        /// <param name="sourceDirectory">同步的源目录</param>
        /// <param name="targetDirectory">同步的目标目录</param>
        /// <param name="variables">模板替换变量</param>
        public void Sync(string sourceDirectory,string targetDirectory,IDictionary<string,string> variables=null)
        {
            //执行镜像同步
            string batchConfig = string.Format("{0}.ffs_batch", Path.GetRandomFileName());
            // The template goes to the system temp folder under a random name, so separate calls
            // get separate files.
            string batchPath = Path.Combine(Path.GetTempPath(), batchConfig);
            try
            {
                // If the source is missing, the finally block deletes a file that was never
                // written, and File.Delete treats a missing file as a no-op.
                if(!Directory.Exists(sourceDirectory))
                {
                    throw new FileNotFoundException("源目录不存在", sourceDirectory);
                }
                if (!Directory.Exists(targetDirectory))
                {
                    // A missing target folder is created up front.
                    Directory.CreateDirectory(targetDirectory);
                }
                File.WriteAllBytes(batchPath, Properties.Resources.BatchRunTemplate);
                // Copies the caller's variables so adding the two folder keys leaves the caller's
                // dictionary untouched. Add throws if the caller already supplied sourceDirectory
                // or targetDirectory.
                var dict = variables == null ? new Dictionary<string, string>() : new Dictionary<string, string>(variables);
                dict.Add("sourceDirectory", sourceDirectory);
                dict.Add("targetDirectory", targetDirectory);

                // The folders reach the process as environment variables named sourceDirectory and
                // targetDirectory. Because of them the dictionary is never empty, so this path
                // always launches without the shell.
                this.Sync(batchPath, dict);
            }
            finally
            {
                File.Delete(batchPath);
            }
        }

        /// <summary>
        /// 读取配置文件中的Right目录
        /// </summary>
        /// <param name="configPath">配置文件路径</param>
        /// <returns>Right目录</returns>
        public string[] ReadRightFoldersConfig(string configPath)
        {
            List<string> folder = new List<string>();
            //读取配置文件
            XPathDocument document = new XPathDocument(configPath);
            XPathNavigator navigator = document.CreateNavigator();

            // Collects the Right folder of every folder pair in the main configuration; left
            // folders are ignored.
            XPathNodeIterator nodes = navigator.Select(@"/FreeFileSync/MainConfig/FolderPairs/Pair/Right");
            foreach (XPathNavigator node in nodes)
            {
                // Values that are empty after macro expansion are dropped, so the result can be
                // shorter than the number of pairs.
                string val = FormatPath(node.Value);
                if (!string.IsNullOrEmpty(val))
                {
                    folder.Add(val);
                }
            }

            return folder.ToArray();
        }

        private string FormatPath(string path)
        {
            // Only one macro is known: %csidl_Desktop%\Out becomes <Desktop>\Out. string.Replace
            // is case-sensitive, so other spellings of the macro stay as they are.
            IDictionary<string, string> lib = new Dictionary<string, string>();
            lib.Add("%csidl_Desktop%", Environment.GetFolderPath(Environment.SpecialFolder.Desktop));

            foreach(KeyValuePair<string,string> kvp in lib)
            {
                path = path.Replace(kvp.Key, kvp.Value);
            }
            return path;
        }


        /// <summary>
        /// 转换同步任务为批处理标记
        /// </summary>
        /// <param name="filePath">配置文件路径</param>
        private void ConvertGuiToBatchConfig(string filePath)
        {
            XmlDocument document = new XmlDocument();
            document.Load(filePath);
            XmlElement ele = document.DocumentElement;
            // The root name and XmlType=GUI are both checked before any change, so a wrong file is
            // rejected unaltered.
            if (ele == null || ele.Name != "FreeFileSync")
            {
                throw new ApplicationException("非FreeFileSync配置文件");
            }
            XmlAttribute attrib = ele.GetAttributeNode("XmlType");
            if (attrib == null || attrib.Value != "GUI")
            {
                throw new ApplicationException("非gui配置文件");
            }
            

            // XmlType becomes BATCH. A BatchConfig block is appended at the end of the root with
            // HandleError Popup, ShowProgress true, and an empty LogfileFolder element carrying
            // Limit=0.
            attrib.Value = "BATCH";
            XmlElement batchConfigEle = CreateElement(document, "BatchConfig");
            ele.AppendChild(batchConfigEle);
            batchConfigEle.AppendChild(CreateElement(document, "HandleError", "Popup"));
            batchConfigEle.AppendChild(CreateElement(document, "ShowProgress", "true"));
            batchConfigEle.AppendChild(CreateElement(document, "LogfileFolder", value: null, attribs: new Dictionary<string, object>() { { "Limit", 0 } }));
            //remove guiconfig
            XmlNode guiConfigNode = document.SelectSingleNode("//GuiConfig");
            if (guiConfigNode != null && guiConfigNode.ParentNode != null)
            {
                guiConfigNode.ParentNode.RemoveChild(guiConfigNode);
            }
            // Saves over the file passed in, which in SyncGuiConfig is the temporary copy.
            document.Save(filePath);
        }
        /// <summary>
        /// 创建元素
        /// </summary>
        /// <param name="document">文档节点</param>
        /// <param name="name">元素名</param>
        /// <param name="value">元素值</param>
        /// <param name="attribs">属性值</param>
        /// <returns></returns>
        private XmlElement CreateElement(XmlDocument document,string name,object value=null,Dictionary<string,object> attribs=null)
        {
            // A null value leaves the element without text, while a null attribute value still
            // adds the attribute with an empty value. Values are written with ToString, so the
            // integer 0 becomes "0".
            XmlElement ele = document.CreateElement(name);
            if (value != null)
            {
                ele.InnerText = value.ToString();
            }
            if(attribs!=null)
            {
                foreach(KeyValuePair<string,object> kvp in attribs)
                {
                    XmlAttribute attr = document.CreateAttribute(kvp.Key);
                    if(kvp.Value!=null)
                    {
                        attr.Value = kvp.Value.ToString();
                    }
                    ele.Attributes.Append(attr);
                }
            }

            return ele;
        }
    }
}
