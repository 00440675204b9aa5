/*
 * Strips every XML comment from a configuration file and writes the result back over the same
 * path, logging before and after.
 */
using System.Xml;
using X.CommLib.Logs;

namespace X.CommLib.PublishTools
{
    /// <summary>
    /// 配置文件清理程序
    /// </summary>
    public class ConfigFileCleraner:NormalLogginger
    {
        /// <summary>
        /// 执行清理动作
        /// </summary>
        /// <param name="configPath"></param>
        public void Clean(string configPath)
        {
            PostLoggingMessage(string.Format("准备清理配置文件：{0}", configPath));
            XmlDocument document = new XmlDocument();
            document.Load(configPath);
            // //comment() matches comments anywhere, including ones outside the root element,
            // whose parent is the document itself; those are removed the same way.
            XmlNodeList nodes = document.SelectNodes(@"//comment()");
            if (nodes != null)
            {
                foreach (XmlComment node in nodes)
                {
                    XmlNode parent = node.ParentNode;
                    if (parent != null)
                    {
                        parent.RemoveChild(node);
                    }
                }
            }
            // Saving overwrites the original file. If loading fails, nothing is written.
            document.Save(configPath);
            PostLoggingMessage("配置文件清理完成");
        }
    }
}
