using System;
using System.Diagnostics;
using System.Reflection;
using X.CommLib.PublishTools;

namespace X.CommLib.Miscellaneous
{
    /// <summary>
    /// 入口程序集的产品信息
    /// </summary>
    public class ProductAppInfo
    {
        private readonly Assembly assembly;

        public ProductAppInfo()
        {
            // GetEntryAssembly gives null when there is no managed entry point. In that case the
            // assembly whose code called this constructor is used instead.
            assembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
        }

        public string FilePath => assembly.Location;

        public string AssemblyTitle => GetAttribute<AssemblyTitleAttribute>()?.Title;

        public string AssemblyCompany => GetAttribute<AssemblyCompanyAttribute>()?.Company;

        public string AssemblyCopyright => GetAttribute<AssemblyCopyrightAttribute>()?.Copyright;

        public string AssemblyDescription => GetAttribute<AssemblyDescriptionAttribute>()?.Description;

        public string ProductVersion => GetAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? $"{FileVersion}";

        public Version FileVersion => GetFileVersion(FilePath);

        /// <summary>
        /// 程序文件是否为试用版
        /// </summary>
        public bool IsTrial => AdvInsProjectBuilder.SetupPackageIsTrialModel(FilePath);

        /// <summary>
        /// 读取文件的文件版本，没有版本信息时为 0.0.0.0
        /// </summary>
        public static Version GetFileVersion(string filePath)
        {
            var info = FileVersionInfo.GetVersionInfo(filePath);
            // Each part is 0 when the file carries no version resource, which gives 0.0.0.0.
            return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
        }

        private T GetAttribute<T>() where T : Attribute
        {
            // Gives null when the attribute is absent, and the properties pass that null on as
            // their value.
            return (T)Attribute.GetCustomAttribute(assembly, typeof(T));
        }
    }
}
