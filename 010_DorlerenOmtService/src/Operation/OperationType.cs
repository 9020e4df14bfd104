/*
 * Operation kinds, each with an explicit integer value running from 0 to 36 with no gaps. Unknown
 * is zero and so the default value. Because the values are explicit, moving a member does not
 * change its number, but changing a number changes which member an existing integer maps to.
 */
namespace Dorleren.Omt.Service.Operation
{
  public enum OperationType
  {
    Unknown = 0,

    DeviceMapUpdate = 1,

    SoftwareUpdate = 2,

    RequiredSoftwareUpdate = 3,

    ComputerMapUpdate = 4,

    GarageUpdate = 5,

    BackupAutomotive = 6,

    TransferAutomotive = 7,

    AssetCollection = 8,

    TransferRateTest = 9,

    Restart = 10,

    LanguagePack = 11,

    Ephemeris = 12,

    SyncDownload = 13,

    SyncUpload = 14,

    PrepareGolf = 15,

    FileWrite = 16,

    FileRead = 17,

    WifiWrite = 18,

    WifiRead = 19,

    FileDelete = 20,

    PrepareGarage = 21,
    
    DriveInfo = 22,

    ReadFitSettings = 23,

    WriteFitSettings = 24,

    RemountDevice = 25,

    EnumerateHuntingAudio = 26,

    WriteHuntingAudio = 27,

    ChartInstall = 28,

    SyncTrueUp = 29,

    InstallDlc = 30,

    GeminiMapUpdate = 31,
    
    MediaTransfer = 32,

    MediaDelete = 33,

    MtpSync = 34,

    SyncLiveTracks = 35,

    /// <summary>
    /// PruneLogFiles, at 36, is the highest value currently in use.
    /// </summary>
    PruneLogFiles = 36
  }
}
