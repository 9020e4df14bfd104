/*
 * Holds enums only, for sync fault kinds, upload fault detail, sync scope and true-up errors. Most
 * have implicit values counting up from zero.
 */
namespace Dorleren.Omt.Service.Sync
{
    public enum SyncError
    {
        /// <summary>
        /// The explicit zero makes ComputerTimeFault the value of default(SyncError).
        /// </summary>
        ComputerTimeFault = 0,
        UnauthorizedFault,
        ConsentFault,
        AntAuthenticationFault,
        ActiveTrackerConflictFault,
        SyncUploadFault,
        ProtectedCiqApp,
        NotEnoughSpaceFault,
        IqInstallFault,
        SyncDownloadFault,
        SyncTrueUpFault,
        SyncUnauthorizedFault,
        UnauthorizedDIFault,
        Other
    }

    public enum SyncUploadFaultInfoType
    {
        ActivityAcknowledgment,
        Unspecified,
    }

    public enum SyncType
    {
        Full,
        Download,
    }

    public enum TrueUpErrorType
    {
        CheckBack = 0,
        TrueUp = 1,
    }
}
