/*
 * Holds the descriptive data of an update package and converts it to and from an XML index whose
 * root element is UpdateGroupVersion. Loading accepts a URL, a local path, a string, bytes or a
 * stream; every route ends in Load(Stream), which parses the XML and passes the root to the
 * virtual ReadConfig. Saving opens the root element and calls the virtual WriteConfig. Package
 * extends both directions with a FileCollection element listing its files. The element names
 * WriteConfig writes are the ones ReadConfig reads, so a saved index loads back.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Net;
using System.IO;
using X.CommLib.Miscellaneous;
using X.CommLib.Xml;

namespace X.CommLib.Ctrl.Updaters
{
    /// <summary>
    /// 更新描述
    /// </summary>
    public class PackageInfo
    {
        /// <summary>
        /// Chains to the parameterless constructor, so its defaults apply before name and version
        /// are set.
        /// </summary>
        public PackageInfo(string name, Version ver) : this()
        {
            this.Name = name;
            this.Version = ver;
        }

        /// <summary>
        /// By default the publication time is the moment of construction, the update is forced and
        /// the description is empty text. ReadConfig overwrites all of these, along with every
        /// other property.
        /// </summary>
        public PackageInfo()
        {
            this.PubDate = DateTime.Now;
            this.ForceUpdate = true;
            this.Description = new Description(Description.DescType.Text, string.Empty);
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// 存储路径
        /// </summary>
        public string StorePath
        {
            get;
            set;
        }
        /// <summary>
        /// 版本号
        /// </summary>
        public Version Version
        {
            get;
            set;
        }
        /// <summary>
        /// 发布日期
        /// </summary>
        public DateTime PubDate
        {
            get;
            set;
        }
        /// <summary>
        /// 升级之后运行的程序
        /// </summary>
        public string RunAfterUpdate
        {
            get;
            set;
        }
        /// <summary>
        /// 说明
        /// </summary>
        public Description Description
        {
            get;
            set;
        }
        /// <summary>
        /// 强制更新
        /// </summary>
        public bool ForceUpdate
        {
            get;
            set;
        }
        /// <summary>
        /// 升级时访问的web页面,日志可参考{0}
        /// </summary>
        public string WebLink
        {
            get;
            set;
        }
        /// <summary>
        /// 升级前运行的程序
        /// </summary>
        public string RunBeforeUpdate
        {
            get;
            set;
        }

        /// <summary>
        /// 将实例序列化到config文件
        /// </summary>
        /// <param name="filePath"></param>
        public void SaveConfig(string filePath)
        {
            // Creates or overwrites the file. The root element is written here, so WriteConfig and
            // its overrides write only its children.
            using(var writer=XmlWriter.Create(filePath))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("UpdateGroupVersion");
                this.WriteConfig(writer);
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        public override string ToString()
        {
            return new ObjectDetailOutput(this).ToString();
        }
        /// <summary>
        /// 从远程config文件读配置信息
        /// </summary>
        /// <param name="url"></param>
        public void LoadConfig(Uri url)
        {
            // The whole index is downloaded into memory before parsing. A network failure
            // therefore throws before any property changes.
            using (var webClient = new WebClient())
            {
                var datas= webClient.DownloadData(url);
                Load(datas);
            }
        }

        public void Load(byte[] datas)
        {
            using (var stream = new MemoryStream(datas))
            {
                this.Load(stream);
            }
        }

        public void Load(string content)
        {
            // Goes through the byte overload, so strings, byte arrays and downloads share one
            // parsing path.
            var datas = System.Text.Encoding.UTF8.GetBytes(content);
            this.Load(datas);
        }


        public void Load(Stream stream)
        {
            // DTDs are prohibited and no resolver is set. An index containing a DOCTYPE therefore
            // fails with an XmlException instead of being processed.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var reader = XmlReader.Create(stream, settings))
            {
                var configDocument = new XPathDocument(reader);
                var configNavigator = configDocument.CreateNavigator();
                // Selecting from the document node finds the root element by name. An index with a
                // different root yields null here, and that null is passed on to ReadConfig.
                var updateNavigator = configNavigator.SelectSingleNode("UpdateGroupVersion");
                ReadConfig(updateNavigator);
            }
        }
        /// <summary>
        /// 从本地config文件读配置信息
        /// </summary>
        /// <param name="filePath"></param>
        public void LoadConfig(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                Load(stream);
            }
        }

        /// <summary>
        /// Sets every property from the children of navigator. Overrides call this first and then
        /// read their own elements from the same node.
        /// </summary>
        protected virtual void ReadConfig(XPathNavigator navigator)
        {
            var xmlReader = new XmlValueReader(navigator);

            this.Name = xmlReader.ReadNodeString("Name", string.Empty);
            this.Version = xmlReader.ReadNodeValue<System.Version>("Version", null);
            this.PubDate = xmlReader.ReadNodeValue<DateTime>("PubDate");
            this.StorePath = xmlReader.ReadNodeString("StorePath", string.Empty);
            this.RunAfterUpdate = xmlReader.ReadNodeString("RunAfterUpdate", string.Empty);
            this.RunBeforeUpdate=xmlReader.ReadNodeString("RunBeforeUpdate", string.Empty);
            this.Description = ReadConfigDescription(navigator);
            this.WebLink = xmlReader.ReadNodeString("WebLink", string.Empty);
            this.ForceUpdate = xmlReader.ReadNodeValue<bool>("ForceUpdate", true);
        }

        /// <summary>
        /// Takes the text from the element's content and the type from its DescType attribute,
        /// defaulting to Text. This mirrors how WriteConfig writes the Description element.
        /// </summary>
        private Description ReadConfigDescription(XPathNavigator navigator)
        {
            var xmlReader = new XmlValueReader(navigator);
            var content = xmlReader.ReadNodeString("Description", string.Empty);
            var type = xmlReader.ReadAttributeValue("Description", "DescType", Description.DescType.Text);
            return new Description(type, content);
        }

        /// <summary>
        /// Version goes through string.Format, so a null Version is written as an empty element
        /// instead of throwing. PubDate uses the round-trip "o" format, which keeps the offset and
        /// fractional seconds. ForceUpdate is written as True or False.
        /// </summary>
        protected virtual void WriteConfig(XmlWriter writer)
        {
            writer.WriteElementString("Name", Name);
            writer.WriteElementString("Version", string.Format("{0}", Version));
            writer.WriteElementString("PubDate", PubDate.ToString("o"));
            writer.WriteElementString("StorePath", StorePath);
            writer.WriteElementString("RunAfterUpdate", RunAfterUpdate);
            writer.WriteElementString("RunBeforeUpdate", RunBeforeUpdate);

            writer.WriteStartElement("Description");
            writer.WriteAttributeString("DescType", string.Format("{0}", Description.Type));
            writer.WriteValue(Description.Content);
            writer.WriteEndElement(); 

            writer.WriteElementString("ForceUpdate", ForceUpdate.ToString());
            writer.WriteElementString("WebLink", WebLink);
        }
    }

    /// <summary>
    /// Adds a list of files to the package data. FileItems returns a new array on every call, but
    /// the FileItem objects in it are the stored ones, so changing an item changes the package.
    /// </summary>
    public class Package : PackageInfo
    {
        readonly List<FileItem> _fileItems = new List<FileItem>();

        public Package()
        {
        }

        public Package(string name, Version ver) : base(name, ver)
        {
        }

        /// <summary>
        /// The base parameterless constructor runs first and sets the defaults. ObjectDetailOutput
        /// then copies values from info onto this instance.
        /// </summary>
        public Package(PackageInfo info)
        {
            var ooInfo = new ObjectDetailOutput(info);
            ooInfo.CopyValueTo(this);
        }

        public int Count
        {
            get { return _fileItems.Count; }
        }

        public FileItem[] FileItems
        {
            get { return _fileItems.ToArray(); }
        }

        /// <summary>
        /// Appends the items in the order given and does not check for duplicates.
        /// </summary>
        public void AddFileItems(params FileItem[] items)
        {
            _fileItems.AddRange(items);
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(base.ToString());
            foreach(var fileItem in FileItems)
            {
                sb.AppendLine(fileItem.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Unlike the base class, this treats a missing FileCollection element as an error, while
        /// an empty one yields a package with no files. Items are appended to any already present,
        /// so loading twice into one instance accumulates files.
        /// </summary>
        protected override void ReadConfig(XPathNavigator navigator)
        {
            base.ReadConfig(navigator);
            var fileNavigator = navigator.SelectSingleNode("FileCollection");
            if (fileNavigator == null)
            {
                throw new ApplicationException("没有发现升级文件节点");
            } 

            if (!fileNavigator.MoveToFirstChild()) return;

            do
            {
                // Children that IsFileItemNode rejects are skipped. Inside a do-while, continue
                // jumps to the loop condition, which moves on to the next sibling element.
                if (!FileItem.IsFileItemNode(fileNavigator)) continue;
                var item = new FileItem();
                item.Read(fileNavigator);
                this.AddFileItems(item);
            } while (fileNavigator.MoveToNext(XPathNodeType.Element));

        }

        /// <summary>
        /// Writes the base elements first, then every item inside FileCollection in list order.
        /// FileCollection is the element ReadConfig requires when loading.
        /// </summary>
        protected override void WriteConfig(XmlWriter writer)
        {
            base.WriteConfig(writer);
            writer.WriteStartElement("FileCollection");
            foreach (var fileItem in this.FileItems)
            {
                fileItem.Write(writer);
            }
            writer.WriteEndElement();
        }
    }
}
