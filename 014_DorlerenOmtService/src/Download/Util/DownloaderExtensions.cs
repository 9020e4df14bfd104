using Dorleren.Cartography.MyDownloader.Core;

namespace Dorleren.Omt.Service.Download.Util
{
    //--------------------------------------------------------------//
    /// <summary>
    /// Extensions to help determine download state
    /// </summary>
    public static class DownloaderExtensions
    {
        /// <summary>
        /// Is a downloader done?
        /// </summary>
        public static bool IsComplete(this Downloader downloader)
        {
            // Failed verification and cancellation count as done along with success, so this
            // answers whether the downloader has stopped, not whether it succeeded.
            return downloader.State == DownloaderState.VerificationFailedResumeAtBeginning ||
                   downloader.State == DownloaderState.Completed ||
                   downloader.State == DownloaderState.Canceled;
        }
    }
    //--------------------------------------------------------------//
}
