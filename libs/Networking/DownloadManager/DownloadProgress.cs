using System;

namespace Networking.DownloadManager
{
    /// <summary>
    /// The bytes of one download so far, reported as they arrive, against its total.
    /// </summary>
    public class DownloadProgress : IProgress<long>
    {
        public DownloadProgress(long totalBytes)
        {
            TotalBytes = totalBytes;
        }

        public long TotalBytes { get; }

        public long CurrentBytes { get; private set; }

        public virtual void Report(long value) => CurrentBytes = value;
    }
}
