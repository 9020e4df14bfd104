using Dorleren.Omt.Service.Download.Util;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Download
{
    /// <summary>
    /// Knows how to start and wait for the conclusion of one download.
    /// </summary>
    public interface IDownloadQueueItem : IDownloadFileProgress
    {
        /// <summary>
        /// The <see cref="IDownloadable"/> associated with this queue item.
        /// </summary>
        IDownloadable Downloadable { get; }

        /// <summary>
        /// The <see cref="IDownloader"/> associated with this queue item.
        /// </summary>
        IDownloader Downloader { get; }

        /// <summary>
        /// Knows how to get the progress for this queue item.
        /// </summary>
        MutableProgressProvider ProgressProvider { get; }

        /// <summary>
        /// The completion source for the task created for this queue item.
        /// </summary>
        TaskCompletionSource<IDownloadFile> TaskCompletionSource { get; }

        /// <summary>
        /// The number of retries made on this individual item.
        /// </summary>
        int Retries { get; }
    }
}
