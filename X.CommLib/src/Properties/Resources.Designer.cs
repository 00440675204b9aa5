namespace X.CommLib.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// 强类型资源类，对应 Resources.resx
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("X.CommLib.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        private static string GetString(string name) => ResourceManager.GetString(name, Culture);

        internal static string AppConfigReader_GetCallPropertyName_AllowGetOrSetPropertyOnly => GetString(nameof(AppConfigReader_GetCallPropertyName_AllowGetOrSetPropertyOnly));

        internal static string AppConfigReader_GetCallPropertyName_AllowGetPropertyOnly => GetString(nameof(AppConfigReader_GetCallPropertyName_AllowGetPropertyOnly));

        internal static string AppConfigReader_GetCallPropertyName_AllowSetPropertyOnly => GetString(nameof(AppConfigReader_GetCallPropertyName_AllowSetPropertyOnly));

        internal static string AppConfigReader_LoadConfiguration_ExtensionMostBeConfig => GetString(nameof(AppConfigReader_LoadConfiguration_ExtensionMostBeConfig));

        internal static string AppConfigReader_LoadConfiguration_MustWantSameFileWithName => GetString(nameof(AppConfigReader_LoadConfiguration_MustWantSameFileWithName));

        internal static string AppConfigReader_LoadConfiguration_PleaseEnterValidFileName => GetString(nameof(AppConfigReader_LoadConfiguration_PleaseEnterValidFileName));

        internal static string EnumExtensions_EnumExtensions_SupportedEnumerationTypeOnly => GetString(nameof(EnumExtensions_EnumExtensions_SupportedEnumerationTypeOnly));

        internal static string EnumExtensions_EnumExtensions_SupportedFlagsPropertyOnly => GetString(nameof(EnumExtensions_EnumExtensions_SupportedFlagsPropertyOnly));
    }
}
