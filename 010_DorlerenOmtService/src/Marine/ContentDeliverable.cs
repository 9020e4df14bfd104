using System;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Provides an implementation of the <see cref="IContentDeliverable"/> interface.
    /// </summary>
    public class ContentDeliverable : IContentDeliverable
    {
        private readonly IUpdateKey m_updateKey;
        private readonly IDownloadHosts m_downloadHosts;
        private readonly Uri m_manifestUrl;
        private readonly Downloadable m_downloadable;
        private readonly string m_md5;

        public IUpdateKey UpdateKey
        {
            get { return m_updateKey; }
        }

        public IDownloadHosts DownloadHosts
        {
            get { return m_downloadHosts; }
        }

        public Uri ManifestUrl
        {
            get { return m_manifestUrl; }
        }

        public IDownloadable Downloadable
        {
            get { return m_downloadable; }
        }

        public string Md5
        {
            get { return m_md5; }
        }

        /// <summary>
        /// Constructor for ContentDeliverable.
        /// </summary>
        /// <param name="updateKey">The content updateKey for the top level content.</param>
        /// <param name="downloadUrl">The downlad url.</param>
        /// <param name="manifestUrl">The manifest url.</param>
        /// <param name="hosts">Hosts used to download content.</param>
        /// <param name="md5">MD5 hash for validation.</param>
        /// <param name="size">Size of the content.</param>
        public ContentDeliverable(IUpdateKey updateKey, Uri downloadUrl, Uri manifestUrl, IDownloadHosts hosts, string md5,
                                  long? size)
        {
            if (updateKey == null)
            {
                throw new ArgumentNullException("updateKey");
            }

            // At least one source is required: a direct download URL, a manifest URL, or both.
            // With only a manifest URL, Downloadable stays null.
            if (downloadUrl == null && manifestUrl == null)
            {
                throw new ArgumentException("Either downloadUrl or manifestUrl must be non-null");
            }

            // The download descriptor is built only when a direct URL exists. It reuses this key,
            // the hosts and the MD5, gets no manifest URL, and is the only place the size is kept.
            if (downloadUrl != null)
            {
                m_downloadable = new Downloadable(updateKey, downloadUrl, null, hosts, md5, size);
            }

            if (hosts == null)
            {
                throw new ArgumentNullException("hosts");
            }

            m_updateKey = updateKey;
            m_manifestUrl = manifestUrl;
            m_downloadHosts = hosts;
            m_md5 = md5;
        }
    }
}
