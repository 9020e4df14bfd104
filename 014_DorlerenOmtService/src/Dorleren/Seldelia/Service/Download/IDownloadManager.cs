/*
 * Declares an asynchronous, cancellable file download with progress.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Download
{
    public interface IDownloadManager
    {
        /// <summary>
        /// validateSize defaults to true; callers must pass false to skip it.
        /// </summary>
        Task DownloadFileAsync(
            Uri uri,
            long? size,
            string md5,
            string path,
            IProgress<long> progress,
            CancellationToken cancellationToken,
            bool validateSize = true);
    }
}
