using Dorleren.Omt.Util.Progress;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Download
{
    /// <summary>
    /// Defines something that can schedule <see cref="Task"/>s and monitor their progress.
    /// </summary>
    public interface IDownloadQueue : IFileDownloader
    {
        /// <summary>
        /// The mode that this download queue is in.
        /// </summary>
        DownloadQueueMode QueueMode { get; }

        /// <summary>
        /// If this queue is currently downloading.
        /// </summary>
        bool IsDownloading { get; }

        /// <summary>
        /// The path to download files to.
        /// </summary>
        string DownloadPath { get; set; }

        /// <summary>
        /// Configures this download queue.
        /// </summary>
        /// <param name="maxDownloads">The maximum simultaneous downloads for this queue.</param>
        /// <param name="segments">The number of segments to break each download into.</param>
        /// <param name="mode">The mode for this download queue.</param>
        new void Configure(int maxDownloads, int segments, DownloadQueueMode mode);

        /// <summary>
        /// Asynchronously get one downloadable item.
        /// </summary>
        /// <param name="download">The item to download.</param>
        /// <param name="token">The cancel token. Call <see cref="CancellationToken.ThrowIfCancellationRequested"/> to break out of this method.</param>
        /// <param name="progress">The object that wants progress updates for this transfer.</param>
        /// <returns>All downloads were successful, or exceptions on errors.</returns>
        Task<DownloadQueueResponse> DownloadAsync(IDownloadable download, CancellationToken token, IProgress<ITransferProgress> progress);

        /// <summary>
        /// Asynchronously get a set of downloadable items.
        /// </summary>
        /// <param name="downloads">The enumerable of items to download.  Evaluated only at each optimum download time.</param>
        /// <param name="token">The cancel token. Call <see cref="CancellationToken.ThrowIfCancellationRequested"/> to break out of this method.</param>
        /// <param name="progress">The object that wants progress updates for this transfer.</param>
        /// <returns>All downloads were successful, or exceptions on errors.</returns>
        Task<DownloadQueueResponse> DownloadAsync(IEnumerable<IDownloadable> downloads, CancellationToken token, IProgress<ITransferProgress> progress);

        /// <summary>
        /// Check downloadable status.  Note that there could be other places that interact with downloading,
        /// such as when we need to check the status of available new versions.
        /// </summary>
        Task<IList<DownloadFileInfo>> CheckStatusAsync(IEnumerable<IDownloadable> downloadable, CancellationToken token);

        /// <summary>
        /// Get a count of the possible downloads that are already done.  The implementation details of how to determine
        /// 'done' are defined in each implementation instance.
        /// </summary>
        Task<long> GetCompletedDownloadsAsync(IEnumerable<IDownloadable> downloads);

        /// <summary>
        /// Get a count of the bytes for an individual download item that are already present on this machine or at least
        /// a count of the bytes that we estimate are there.
        /// </summary>
        Task<long> GetCompletedDownloadBytesAsync(string downloadableKey);

        /// <summary>
        /// Get a count of the bytes for a set of download items that are already present on this machine or at least
        /// a count of the bytes that we estimate are there.
        /// </summary>
        Task<long> GetAllCompletedDownloadBytesAsync(IList<string> downloadableKeys);
    }
}
