/*
 * Kinds of operation the service handles. They are used to filter aggregate tasks in
 * IOperationManager and to tag operation statuses.
 */
namespace Dorleren.Omt.Service.Operation
{
    public enum OperationType
    {
        /// <summary>
        /// Unknown is explicitly zero, so an unset value reads as Unknown. The later members are
        /// numbered implicitly, so inserting a member renumbers every member after it.
        /// </summary>
        Unknown = 0,
        DeviceMapUpdate,
        SoftwareUpdate,
        RequiredSoftwareUpdate,
        ComputerMapUpdate,
        GarageUpdate,
        BackupAutomotive,
        TransferAutomotive,
        AssetCollection,
        TransferRateTest,
        Restart,
        LanguagePack,
        Ephemeris,
        SyncDownload,
        SyncUpload,
        PrepareGolf,
        FileWrite,
        FileRead,
        WifiWrite,
        WifiRead,
        FileDelete,
        PrepareGarage,
        DriveInfo,
        ReadFitSettings,
        WriteFitSettings,
        RemountDevice,
        EnumerateHuntingAudio,
        WriteHuntingAudio,
        ChartInstall,
        SyncTrueUp,
        InstallDlc,
        GeminiMapUpdate,
        MediaTransfer,
        MediaDelete,
        ImageBuilder
    }
}
