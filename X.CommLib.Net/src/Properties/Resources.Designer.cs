namespace X.CommLib.Net.Properties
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
            resourceMan ?? (resourceMan = new ResourceManager("X.CommLib.Net.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        private static string GetString(string name) => ResourceManager.GetString(name, Culture);

        internal static string AutoUpdateHelper_UpdateThread_UpdateAppNameIsEmpty => GetString(nameof(AutoUpdateHelper_UpdateThread_UpdateAppNameIsEmpty));

        internal static string AutoUpdateHelper_UpdateThread_UpdateFalied => GetString(nameof(AutoUpdateHelper_UpdateThread_UpdateFalied));

        internal static string AutoUpdateHelper_Update_UpdateThreadRuning => GetString(nameof(AutoUpdateHelper_Update_UpdateThreadRuning));

        internal static string AutoUpdater_DeleteTempFiles_FailedDeleteTempFiles => GetString(nameof(AutoUpdater_DeleteTempFiles_FailedDeleteTempFiles));

        internal static string AutoUpdater_DownloadUpdateApp_DownloadUpdate => GetString(nameof(AutoUpdater_DownloadUpdateApp_DownloadUpdate));

        internal static string AutoUpdater_DownloadUpdateApp_DownloadUrl => GetString(nameof(AutoUpdater_DownloadUpdateApp_DownloadUrl));

        internal static string AutoUpdater_DownloadUpdateApp_Downloading => GetString(nameof(AutoUpdater_DownloadUpdateApp_Downloading));

        internal static string AutoUpdater_GetMachineId_CanotGetUpdateId => GetString(nameof(AutoUpdater_GetMachineId_CanotGetUpdateId));

        internal static string AutoUpdater_GetRemoteAppInfo_ErrorGetUpdate => GetString(nameof(AutoUpdater_GetRemoteAppInfo_ErrorGetUpdate));

        internal static string AutoUpdater_GetRemoteAppInfo_ErrorParseUpdate => GetString(nameof(AutoUpdater_GetRemoteAppInfo_ErrorParseUpdate));

        internal static string AutoUpdater_SmartUpdate_AppNameIsInvalid => GetString(nameof(AutoUpdater_SmartUpdate_AppNameIsInvalid));

        internal static string AutoUpdater_TryShowDontNeedUpdateNotification_DonotNeedUpdateMessage => GetString(nameof(AutoUpdater_TryShowDontNeedUpdateNotification_DonotNeedUpdateMessage));

        internal static string AutoUpdater_TryShowDontNeedUpdateNotification_DonotNeedUpdateTitle => GetString(nameof(AutoUpdater_TryShowDontNeedUpdateNotification_DonotNeedUpdateTitle));

        internal static string AutoUpdater_TryShowUpdateNotifyForm_UpdateBeforeFormMessage => GetString(nameof(AutoUpdater_TryShowUpdateNotifyForm_UpdateBeforeFormMessage));

        internal static string AutoUpdater_TryShowUpdateNotifyForm_UpdateBeforeFormTitle => GetString(nameof(AutoUpdater_TryShowUpdateNotifyForm_UpdateBeforeFormTitle));

        internal static string AutoUpdater_UpdateDonotNeedUpdate => GetString(nameof(AutoUpdater_UpdateDonotNeedUpdate));

        internal static string AutoUpdater_Update_BeginDownload => GetString(nameof(AutoUpdater_Update_BeginDownload));

        internal static string AutoUpdater_Update_BeginRunUpdate => GetString(nameof(AutoUpdater_Update_BeginRunUpdate));

        internal static string AutoUpdater_Update_BeginUpdate => GetString(nameof(AutoUpdater_Update_BeginUpdate));

        internal static string AutoUpdater_Update_BeginVerify => GetString(nameof(AutoUpdater_Update_BeginVerify));

        internal static string AutoUpdater_Update_CompleteUpdate => GetString(nameof(AutoUpdater_Update_CompleteUpdate));

        internal static string AutoUpdater_Update_ErrorUpdate => GetString(nameof(AutoUpdater_Update_ErrorUpdate));

        internal static string AutoUpdater_Update_RemoteVersion => GetString(nameof(AutoUpdater_Update_RemoteVersion));

        internal static string AutoUpdater_Update_StartUpdate => GetString(nameof(AutoUpdater_Update_StartUpdate));

        internal static string AutoUpdater_VerifyUpdateApp_ErrorFileNotFound => GetString(nameof(AutoUpdater_VerifyUpdateApp_ErrorFileNotFound));

        internal static string AutoUpdater_VerifyUpdateApp_ErrorFileVerify => GetString(nameof(AutoUpdater_VerifyUpdateApp_ErrorFileVerify));
    }
}
