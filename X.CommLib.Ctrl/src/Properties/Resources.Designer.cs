namespace X.CommLib.Ctrl.Properties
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
            resourceMan ?? (resourceMan = new ResourceManager("X.CommLib.Ctrl.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        private static string GetString(string name) => ResourceManager.GetString(name, Culture);

        internal static string ChineseCharScaner_CodeLineInconsistent => GetString(nameof(ChineseCharScaner_CodeLineInconsistent));

        internal static string ChineseCharScaner_OutputFileName => GetString(nameof(ChineseCharScaner_OutputFileName));

        internal static string ChineseCharScaner_ScanDirectoryStart => GetString(nameof(ChineseCharScaner_ScanDirectoryStart));

        internal static string ChineseCharScaner_ScanSourceFileStart => GetString(nameof(ChineseCharScaner_ScanSourceFileStart));

        internal static string LangManager_CantFindLanguageFile => GetString(nameof(LangManager_CantFindLanguageFile));

        internal static string LangManager_CantFindLanguageString => GetString(nameof(LangManager_CantFindLanguageString));

        internal static string LangManager_TestAuthor => GetString(nameof(LangManager_TestAuthor));

        internal static string LogViewControl_ErrorLevel => GetString(nameof(LogViewControl_ErrorLevel));

        internal static string LogViewControl_InfoLevel => GetString(nameof(LogViewControl_InfoLevel));

        internal static string LogViewControl_LevelColumn => GetString(nameof(LogViewControl_LevelColumn));

        internal static string LogViewControl_MessageColumn => GetString(nameof(LogViewControl_MessageColumn));

        internal static string LogViewControl_SenderColumn => GetString(nameof(LogViewControl_SenderColumn));

        internal static string LogViewControl_TimeColumn => GetString(nameof(LogViewControl_TimeColumn));

        internal static string LogViewForm_Title => GetString(nameof(LogViewForm_Title));

        internal static string MessageBoxHelper_ShowError_CopyErrorDetail => GetString(nameof(MessageBoxHelper_ShowError_CopyErrorDetail));

        internal static string MessageBoxHelper_ShowError_ReportErrorDetail => GetString(nameof(MessageBoxHelper_ShowError_ReportErrorDetail));

        internal static string MessageBoxHelper_ShowError_Title => GetString(nameof(MessageBoxHelper_ShowError_Title));

        internal static string MessageBoxHelper_ShowInfo_Title => GetString(nameof(MessageBoxHelper_ShowInfo_Title));

        internal static string UpdateNotificationForm_Message => GetString(nameof(UpdateNotificationForm_Message));

        internal static string UpdateNotificationForm_Title => GetString(nameof(UpdateNotificationForm_Title));

        internal static string Utilities_Open_CannotOpen => GetString(nameof(Utilities_Open_CannotOpen));



    }
}
