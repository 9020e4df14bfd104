/*
 * Describes one deliverable as an update key, a path-and-query relative to a set of download
 * hosts, an optional manifest URL, a size and a normalized MD5. An absolute deliverable URL is
 * split so that its scheme and authority become the hosts and the rest becomes the relative path.
 * A relative URL needs hosts from the caller. The Create factories log a warning and return null
 * when a URL cannot be parsed, while the constructor throws on a missing update key or on a
 * relative URL without hosts.
 */
using System;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate;
using Dorleren.Omt.Service.Update;
using NLog;

namespace Dorleren.Omt.Service.Download
{
    // NOTE!!!!!!!! this is protected with a lot of try-catches. If you change this class, think twice and check the callers.
    public class Downloadable : IDownloadable
    {
        /// <summary>
        /// A fresh GUID string for each instance, so two objects built for the same content never
        /// share a key.
        /// </summary>
        private readonly string m_downloadKey;
        private readonly IUpdateKey m_updateKey;
        private readonly Uri m_deliverablePathAndQuery;
        private readonly string m_deliverableMd5;
        private readonly long? m_size;
        private readonly IDownloadHosts m_downloadHosts;
        private readonly Uri m_manifestUrl;
        
        public string DownloadKey
        {
            get { return m_downloadKey; }
        }

        public IUpdateKey AssociatedUpdateKey
        {
            get { return m_updateKey; }
        }

        public IDownloadHosts DownloadHosts
        {
            get { return m_downloadHosts; }
        }

        public Uri DeliverablePathAndQuery
        {
            get { return m_deliverablePathAndQuery; }
        }

        public Uri ManifestUrl
        {
            get { return m_manifestUrl; }
        }
        
        public string Md5
        {
            get { return m_deliverableMd5; }
        }

        [Obsolete("Use Md5 instead.", false)]
        public string DeliverableMd5
        {
            get { return m_deliverableMd5; }
        }

        public long? Size
        {
            get { return m_size; }
        }

        public Downloadable(IUpdateKey updateKey, Uri deliverableUrl, Uri manifestUrl, IDownloadHosts hosts, string md5, long? size)
        {
            if (updateKey == null)
            {
                throw new ArgumentNullException(nameof(updateKey));
            }

            // A relative URL has no host of its own, so hosts must be supplied. A null URL is
            // allowed and leaves the path null.
            if (deliverableUrl != null && !deliverableUrl.IsAbsoluteUri && hosts == null)
            {
                throw new ArgumentException("Hosts must be non-null for relative URLs.");
            }

            m_downloadKey = Guid.NewGuid().ToString();
            m_updateKey = updateKey;

            // An absolute URL overrides any hosts passed in. For a URL whose path and query are
            // /a/b?x=1, the relative path becomes /a/b?x=1 and the part up to the authority
            // becomes the single host.
            if (deliverableUrl != null && deliverableUrl.IsAbsoluteUri)
            {
                m_deliverablePathAndQuery = new Uri(deliverableUrl.PathAndQuery, UriKind.Relative);
                var hostsUrl = deliverableUrl.GetLeftPart(UriPartial.Authority);
                m_downloadHosts = new DownloadHosts(new Uri(hostsUrl));
            }
            else
            {
                m_deliverablePathAndQuery = deliverableUrl;
                m_downloadHosts = hosts;
            }

            m_manifestUrl = manifestUrl;
            m_size = size;
            // The MD5 text is lowercased with its dashes removed, so AB-CD becomes abcd. Null
            // stays null.
            m_deliverableMd5 = md5?.ToLower().Replace("-", "");
        }

        public static Downloadable Create(IUpdateKey updateKey, UrlDto deliverableUrlDto, IDownloadHosts hosts)
        {
            if (deliverableUrlDto == null)
            {
                throw new ArgumentNullException(nameof(deliverableUrlDto));
            }

            if (deliverableUrlDto.IsRelative && hosts == null)
            {
                throw new ArgumentException("Hosts must be non-null for relative URLs.");
            }

            // The chosen kind makes Uri.TryCreate reject an absolute string flagged as relative,
            // and the reverse.
            UriKind kind = deliverableUrlDto.IsRelative ? UriKind.Relative : UriKind.Absolute;
            
            Uri uri;
            if (!Uri.TryCreate(deliverableUrlDto.Url, kind, out uri))
            {
                Logger.Warn("Url {0} is not well formed for kind {1}. Returning null...", deliverableUrlDto.Url, kind);
                return null;
            }
            
            // A parsed absolute URL still goes through the constructor, which replaces the given
            // hosts with its own authority.
            return new Downloadable(updateKey, uri , null, hosts, deliverableUrlDto.Md5, deliverableUrlDto.Size);
        }

        public static Downloadable Create(IUpdateKey updateKey, string deliverableUrl, string md5 = null, long? size = null)
        {
            // Only well-formed absolute strings are accepted. Anything else, including null, logs
            // a warning and returns null.
            if (deliverableUrl == null || !Uri.IsWellFormedUriString(deliverableUrl, UriKind.Absolute))
            {
                Logger.Warn("Url {0} is not well formed for kind {1}. Returning null...", deliverableUrl, UriKind.Absolute);
                return null;
            }

            var absoluteUrl = new Uri(deliverableUrl, UriKind.Absolute);
            var relativeUrl = new Uri(absoluteUrl.PathAndQuery, UriKind.Relative);
            var hosts = new DownloadHosts(new Uri(absoluteUrl.GetLeftPart(UriPartial.Authority)));

            return new Downloadable(updateKey, relativeUrl, null, hosts, md5, size);
        }

        public override string ToString()
        {
            // Falls back to the manifest URL when there is no deliverable path.
            return $"{AssociatedUpdateKey} - {DeliverablePathAndQuery ?? ManifestUrl}";
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
