/*
 * Hands out browser user-agent strings picked at random from a text list embedded in the assembly.
 * The constructor loads the full list once into useragentStore. GetRandomUseragent draws from a
 * working copy, removing each string it returns, and refills that copy from the store when it is
 * empty, so every string is handed out once before any repeats. GetAllUseragentFromHtml separately
 * reads link texts from an embedded HTML list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using X.CommLib.AssemblyLoaders;
using X.CommLib.Net.Miscellaneous;
using X.CommLib.Net.Properties;

namespace X.CommLib.Net.Useragnets
{
    /// <summary>
    /// 产生模拟的浏览器的类
    /// </summary>
    public class UseragentCreater
    {
        /// <summary>
        /// 测试
        /// </summary>
        private static void Test()
        {
            var useragentCreater = new UseragentCreater();
            for (var i = 0; i < 1000; i++)
            {
            }
        }

        /// <summary>
        /// UseragentCreater 存储区
        /// </summary>
        private readonly List<string> useragentStore = new List<string>();

        /// <summary>
        /// useragent缓存
        /// </summary>
        private readonly List<string> useragents = new List<string>();

        /// <summary>
        /// 初始化
        /// </summary>
        public UseragentCreater()
        {
            // The full embedded list is read once per instance, and useragentStore is not changed
            // after this.
            lock (useragentStore)
            {
                var allUseragent = GetAllUseragents();
                useragentStore.AddRange(allUseragent);
            }
        }

        /// <summary>
        /// 获取所有的Useragents
        /// </summary>
        /// <returns></returns>
        public static string[] GetAllUseragentFromHtml()
        {
            using (var stream = AssemblyResource.LoadAssemblyStream(typeof (UseragentCreater), "UserAgentString.htm"))
            using (var reader = new StreamReader(stream))
            {
                var nodes = HtmlDocumentHelper.CopyNodeToArray(HtmlDocumentHelper.CreateNavigator(reader.ReadToEnd()).Select("//li/a/text()"));
                // Keeps link texts longer than 50 characters that start with 'Mozilla' in any
                // letter case, in document order.
                return Array.FindAll(Array.FindAll(Array.ConvertAll(nodes, node => node.Value), useragent => useragent.Length > 50),
                                     useragent => useragent.StartsWith("Mozilla", StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// 获取useragents
        /// </summary>
        /// <returns></returns>
        public static string[] GetAllUseragents()
        {
            var lines = new List<string>();
            using (var stream = AssemblyResource.LoadAssemblyStream(typeof (UseragentCreater), "Useragent.txt"))
            using (var reader = new StreamReader(stream))
            {
                while (true)
                {
                    var line = reader.ReadLine();
                    if (line == null)
                    {
                        return lines.ToArray();
                    }
                    // Blank lines and lines starting with '#' are skipped; every other line is
                    // kept verbatim, including any surrounding spaces.
                    if (!string.IsNullOrWhiteSpace(line) && !line.StartsWith("#"))
                    {
                        lines.Add(line);
                    }
                }
            }
        }

        /// <summary>
        /// 返回随机的useragent
        /// </summary>
        public string GetRandomUseragent()
        {
            // Locking useragents makes the refill, draw and removal a single step for threads
            // sharing one instance.
            lock (useragents)
            {
                // Refilling only when empty gives each stored string out once per round. With 3
                // strings, three calls return all three in random order, and the fourth call
                // starts a new round.
                if (useragents.Count == 0)
                {
                    useragents.AddRange(useragentStore);
                }
                // Still being empty after a refill means the embedded list had no usable lines.
                if (useragents.Count == 0)
                {
                    throw new NotSupportedException(Resources.UseragentCreater_GetRandomUseragent_InnerUseragnetIsNull);
                }
                // A new Random is seeded from a fresh GUID hash on every call, so rapid calls do
                // not share a seed. Next(n) returns an index from 0 to n-1.
                var index = new Random(Guid.NewGuid().GetHashCode()).Next(useragents.Count);
                var result = useragents[index];
                useragents.RemoveAt(index);
                return result;
            }
        }
    }
}
