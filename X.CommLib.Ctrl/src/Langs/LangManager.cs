/*
 * Looks up localized strings from INI language files through managers chained from the most
 * specific culture to the most general. Each manager holds the parsed data of one file plus a
 * fallback manager. GetString checks the [Strings] section and then asks the fallback, throwing
 * only at the end of the chain. LoadLangManager builds the chain from a culture and its parents
 * using files named after each culture in a Langs folder. Static helpers walk the
 * CultureInfo.Parent chain to find or match cultures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Linq.Expressions;
using IniParser;
using IniParser.Parser;
using IniParser.Model;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Ctrl.Properties;
using X.CommLib.Office;

namespace X.CommLib.Ctrl.Langs
{
    public class LangManager
    {
        /// <summary>
        /// Fallback for GetString; null ends the chain.
        /// </summary>
        private readonly LangManager defaultManager;
        /// <summary>
        /// Stays null until one of the Load methods runs, and until then every lookup returns its
        /// default value. Each Load call replaces the data instead of merging it.
        /// </summary>
        private IniData iniData;

        public LangManager(LangManager manager = null)
        {
            defaultManager = manager;
        }


        /// <summary>
        /// Reads the [Options] section of this manager only. It does not consult the fallback and
        /// gives an empty string when the key is missing.
        /// </summary>
        public string Auth { get { return GetOption("AUTH"); } }

        public static CultureInfo GetCurrentFormUICultureInfo(Control control)
        {
            return control.GetControlValue(ctrl => CultureInfo.CurrentUICulture);
        }

        public static CultureInfo GetCurrentThreadUICultureInfo()
        {
            return Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// 递归人好输入的作为查找, 如果没有找到, 就返回一个最近接的母区域性
        /// </summary>
        public static CultureInfo GetRecommandCultureInfo(CultureInfo cultureInfo,
            CultureInfo[] allCultureInfos = null)
        {
            // When there is nothing to search, the input is returned as given instead of null.
            if (cultureInfo == null || allCultureInfos == null || allCultureInfos.Length == 0)
            {
                return cultureInfo;
            }

            // Tries the culture, then each parent in turn. For en-US and a list holding only en,
            // en-US misses and en is returned. The loop stops once the parent is the invariant
            // culture, whose name is empty, and the result is then null.
            do
            {
                var ci = Array.Find(allCultureInfos, info => info.Name.Same(cultureInfo.Name, true));
                if (ci != null)
                {
                    return ci;
                }

                cultureInfo = cultureInfo.Parent;
            } while (!string.IsNullOrWhiteSpace(cultureInfo.Name));

            return null;
        }

        public static CultureInfo GetTopParent(CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
            {
                return null;
            }

            // Climbs until the next parent would be the invariant culture, so en-US gives en; for
            // the invariant culture itself, the input comes back.
            while (true)
            {
                var parent = cultureInfo.Parent;
                if (string.IsNullOrWhiteSpace(parent.Name))
                {
                    return cultureInfo;
                }

                cultureInfo = parent;
            }
        }

        public static bool HasParent(CultureInfo cultureInfo, string parentName)
        {
            Func<CultureInfo, bool> findCultureInfoFunc = info => parentName.Same(info.Name, true);
            return EnumParent(cultureInfo, findCultureInfoFunc) != null;
        }

        /// <summary>
        /// 枚举指定文化语言的母语种
        /// </summary>
        public static CultureInfo EnumParent(CultureInfo cultureInfo, Func<CultureInfo, bool> findCultureInfoFunc)
        {
            if (cultureInfo == null)
            {
                return null;
            }


            // Tests the culture itself first, so HasParent and HasParentId are also true when the
            // culture itself matches. The invariant culture is never tested, and null is returned
            // when nothing matches.
            while (true)
            {
                if (findCultureInfoFunc(cultureInfo))
                {
                    return cultureInfo;
                }

                var parent = cultureInfo.Parent;
                if (string.IsNullOrWhiteSpace(parent.Name))
                {
                    break;
                }

                cultureInfo = parent;
            }

            return null;
        }

        public static bool HasParentId(CultureInfo cultureInfo, int langId)
        {
            Func<CultureInfo, bool> findCultureInfoFunc = info => info.LCID == langId;
            return EnumParent(cultureInfo, findCultureInfoFunc) != null;
        }

        public static LangManager LoadCurrentLangManager(LangManager defaultManager = null, string langDirecotry = null)
        {
            var currentCultureInfo = CultureInfo.CurrentUICulture;
            return LoadLangManager(currentCultureInfo, defaultManager, langDirecotry);
        }

        // ReSharper disable once UnusedMethodReturnValue.Global
        public static CultureInfo[] LoadLangCultureInfos(string langDirectory = null)
        {
            // Each .ini file name without its extension is taken as a culture name. Names that
            // CultureInfo rejects are written to the console and skipped, and duplicates are added
            // once. A missing folder gives an empty array.
            langDirectory = GetLangDirecotry(langDirectory);
            if (!Directory.Exists(langDirectory))
            {
                return new CultureInfo[] { };
            }

            var cultureInfos = new List<CultureInfo>();

            var langFiles = Directory.GetFiles(langDirectory, "*.ini");

            foreach (string langFile in langFiles)
            {
                var langFileName = Path.GetFileNameWithoutExtension(langFile);

                if (!string.IsNullOrWhiteSpace(langFileName))
                {
                    try
                    {
                        var cultureInfo = CultureInfo.GetCultureInfo(langFileName);

                        if (!cultureInfos.Contains(cultureInfo))
                        {
                            cultureInfos.Add(cultureInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(@"载入文化'{0}'发生错误", langFileName);
                        Console.WriteLine(ex.ToString());
                    }
                }
            }

            return cultureInfos.ToArray();
        }

        public static LangManager LoadLangManager(CultureInfo cultureInfo, LangManager defaultManager = null, string langDirecotry = null)
        {
            var prevManager = defaultManager;
            // This goes from the most specific culture up to the most general, and the files found
            // are then loaded from the most general down. Each file wraps the manager built so far,
            // so the most specific one ends up outermost. For zh-CN with files for "zh-CN" and "zh",
            // a lookup checks zh-CN.ini first, then zh.ini, then defaultManager. The result is null
            // when no file exists and no default was given.
            var fileNames = new Stack<string>();
            do
            {
                var cultureName = cultureInfo.Name;

                // The walk ends at the invariant culture, whose name is empty; only files that
                // exist are pushed.
                if (string.IsNullOrWhiteSpace(cultureName))
                {
                    break;
                }

                var fileName = string.Format("{0}.ini", cultureName);
                var filePath = GetLangFilePath(langDirecotry, fileName);
                if (File.Exists(filePath))
                {
                    fileNames.Push(fileName);
                }

                cultureInfo = cultureInfo.Parent;
            } while (true);

            foreach (var fileName in fileNames)
            {
                prevManager = LoadLangManager(fileName, prevManager, langDirecotry);
            }

            return prevManager;
        }

        /// <summary>
        /// 加载语言文件, 文化目录默认为Langs文件夹, 语言文件名是{culture}.ini, 使用UTF8编码
        /// </summary>
        /// <param name="langFileName">指定的语言文件名称</param>
        /// <param name="defaultManager">低级文化对应的管理器</param>
        /// <returns>返回加载超级文化语言文件后的语言管理器实例</returns>
        /// <param name="langDirecotry">指定目录</param>
        public static LangManager LoadLangManager(string langFileName, LangManager defaultManager = null,
            string langDirecotry = null)
        {
            var filePath = GetLangFilePath(langDirecotry, langFileName);

            // A missing file is allowed only when there is a fallback; the returned manager then
            // has no data and passes every lookup on to the fallback.
            if (!File.Exists(filePath) &&
                defaultManager == null)
            {
                throw new FileNotFoundException(Resources.LangManager_CantFindLanguageFile, filePath);
            }

            var strLabelManager = new LangManager(defaultManager);
            if (File.Exists(filePath))
            {
                strLabelManager.LoadLangFile(filePath);
            }

            return strLabelManager;
        }

        public static void SetCurrentThreadUICultureInfo(CultureInfo uiCultureInfo)
        {
            Thread.CurrentThread.CurrentUICulture = uiCultureInfo;
        }

        public string GetString(string key)
        {
            // A key found here is run through FormatStringValue, while a miss goes down the
            // fallback chain. KeyNotFoundException comes from the last manager in the chain.
            var data = GetDataValue("Strings", key);
            if (data != null)
            {
                return FormatStringValue(data);
            }

            if (defaultManager != null)
            {
                return defaultManager.GetString(key);
            }

            throw new KeyNotFoundException(string.Format(Resources.LangManager_CantFindLanguageString, key));
        }

        /// <summary>
        /// 加载指定的语言菲佬
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="encoding">默认使用UTF8编码</param>
        public void LoadLangFile(string filePath, Encoding encoding = null)
        {
            var parser = new FileIniDataParser();
            iniData = parser.ReadFile(filePath, encoding ?? Encoding.UTF8);
        }

        /// <summary>
        /// Like LoadLangFile, this and LoadLangString replace any data loaded before.
        /// </summary>
        public void LoadLangStream(StreamReader streamReader)
        {
            var parser = new StreamIniDataParser();
            iniData = parser.ReadData(streamReader);
        }

        public void LoadLangString(string iniString)
        {
            var dataParser = new IniDataParser();
            iniData = dataParser.Parse(iniString);
        }

        private static string GetLangDirecotry(string langDirecotry = null)
        {
            // A relative path, so it resolves against the process's current directory.
            return langDirecotry ?? "Langs";
        }

        private static string GetLangFilePath(string langDirecotry, string langFileName)
        {
            langDirecotry = GetLangDirecotry(langDirecotry);
            return Path.Combine(langDirecotry, langFileName);
        }

        internal static void Test()
        {
            // Loads the manager for the current UI culture from the desktop folder, then prints
            // the AUTH option and the TestKey string. GetString throws if no loaded file or
            // fallback defines TestKey.
            var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var manager = LoadCurrentLangManager(null, folderPath);
            Console.WriteLine(Resources.LangManager_TestAuthor + manager.Auth);
            var str = manager.GetString("TestKey");
            Console.WriteLine(str);
        }

        private string FormatStringValue(string value)
        {
            MatchEvaluator findFunc = match =>
            {
                switch (match.Value)
                {
                    case "\\\\":
                        return "\\";
                    case "\\r":
                        return "\r";
                    case "\\n":
                        return "\n";
                }

                return match.Value;
            };
            // The pattern takes a backslash and the next non-space character. A doubled backslash
            // becomes one, \r and \n become carriage return and line feed, and any other pair such
            // as \t stays as written. So a stored value of a\nb comes out as two lines.
            return Regex.Replace(value, @"\\\S", findFunc);
        }

        private string GetDataValue(string section, string key, string defaultValue = null)
        {
            // Returns defaultValue at each step that fails: no data loaded, no such section, or no
            // such key.
            return iniData == null ? defaultValue :
                iniData.Sections[section] == null ? defaultValue :
                iniData.Sections[section].GetKeyData(key) != null ? iniData.Sections[section].GetKeyData(key).Value :
                defaultValue;
        }

        private string GetOption(string key, string defaultValue = "")
        {
            return GetDataValue("Options", key, defaultValue);
        }

    }
}
