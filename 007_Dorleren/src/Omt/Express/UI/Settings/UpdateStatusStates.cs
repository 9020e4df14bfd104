/*
 * Update status states, from not yet checked through a failed download.
 */
namespace Dorleren.Omt.Express.UI.Settings
{
    public enum UpdateStatusStates
    {
        HasNotCheckedForUpdates,
        UpdateAvailable,
        UpToDate,
        IsDownloading,
        DownloadFailed,
    }
}
