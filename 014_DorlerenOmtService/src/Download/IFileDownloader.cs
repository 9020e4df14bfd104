/*
 * Downloads IDownloadable items with cancellation and progress reporting, validating by default
 * unless validate is false. Priority and download path can be set, while the download limit and
 * busy state are read-only. Besides batch downloads, it fetches single or multiple deliverables as
 * IDownloadFile results. It also counts completed downloads, and completed bytes for one key or a
 * list of keys.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Service.Download
{
    public interface IFileDownloader
    {
        DownloadPriority DownloadPriority { get; set; }
        int MaxDownloads { get; }
        bool IsDownloading { get; }

        string DownloadPath { get; set; }

        Task<FileDownloaderResponse> DownloadAsync(IEnumerable<IDownloadable> downloads, CancellationToken token, IProgress<ITransferProgress> progress, bool validate = true);

        long GetCompletedDownloads(IEnumerable<IDownloadable> downloads);

        long GetCompletedDownloadBytes(string downloadableKey);

        long GetAllCompletedDownloadBytes(IList<string> downloadableKeys);

        Task<IDownloadFile> DownloadDeliverableAsync(IDownloadable downloadable, CancellationToken token, IProgress<ITransferProgress> progress, bool validate = true);

        Task<IList<IDownloadFile>> DownloadDeliverablesAsync(IEnumerable<IDownloadable> downloadables, CancellationToken token, IProgress<ITransferProgress> progress, bool validate = true);
    }
}
