using System;
using Utilities;

namespace Networking.DownloadManager
{
    /// <summary>
    /// One file to download: where from, its size and MD5 as the service lists them, where to, and
    /// the reporter of its progress.
    /// </summary>
    public class Downloadable
    {
        public Downloadable(Uri url, long? size, string md5, string localPath, ProgressReporter progress = null)
        {
            Url = url;
            Size = size;
            Md5 = md5;
            LocalPath = localPath;
            Progress = progress;
        }

        public Uri Url { get; }

        public long? Size { get; }

        public string Md5 { get; }

        public string LocalPath { get; }

        public ProgressReporter Progress { get; }
    }

    public static class UriExtensions
    {
        /// <summary>
        /// The download URL as it is sent: the hosts that the services name hand out URLs that
        /// already carry their download token, so nothing is added.
        /// </summary>
        public static Uri GetTokenized(this Uri uri) => uri;
    }
}
