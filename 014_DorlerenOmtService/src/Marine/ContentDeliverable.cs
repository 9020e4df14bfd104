/*
 * Holds where a piece of chart content comes from: an optional manifest URL, an optional direct
 * download, and the update key and hosts needed to fetch either. The constructor requires at least
 * one of the two URLs and builds a Downloadable only when a direct URL is given.
 */
using System;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Marine
{
    public class ContentDeliverable : IContentDeliverable
    {
        private readonly IUpdateKey m_updateKey;
        private readonly IDownloadHosts m_downloadHosts;
        private readonly Uri m_manifestUrl;
        private readonly Downloadable m_downloadable;
        private readonly string m_md5;
        public IUpdateKey UpdateKey => m_updateKey;
        public IDownloadHosts DownloadHosts => m_downloadHosts;
        public Uri ManifestUrl => m_manifestUrl;
        /// <summary>
        /// Null when the content was created with only a manifest URL.
        /// </summary>
        public IDownloadable Downloadable => m_downloadable;
        public string Md5 => m_md5;
        /// <summary>
        /// md5 and size describe the direct download; md5 is also exposed through Md5.
        /// </summary>
        public ContentDeliverable(IUpdateKey updateKey, Uri downloadUrl, Uri manifestUrl, IDownloadHosts hosts, string md5, long? size)
        {
            if (updateKey is null)
            {
                throw new ArgumentNullException(nameof(updateKey));
            }
            if (downloadUrl is null && manifestUrl is null)
            {
                throw new ArgumentException("Either downloadUrl or manifestUrl must be non-null");
            }
            if (downloadUrl != null)
            {
                m_downloadable = new Downloadable(updateKey, downloadUrl, null, hosts, md5, size);
            }
            // This check comes after the Downloadable is built, but a null hosts still makes
            // construction fail.
            if (hosts is null)
            {
                throw new ArgumentNullException(nameof(hosts));
            }
            m_updateKey = updateKey;
            m_manifestUrl = manifestUrl;
            m_downloadHosts = hosts;
            m_md5 = md5;
        }
    }
}
