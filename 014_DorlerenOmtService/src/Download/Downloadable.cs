/*
 * Describes one deliverable to fetch: a path-and-query URL to resolve against a set of download
 * hosts, an optional manifest URL, an MD5, and an optional size. Every instance gets a fresh
 * random download key, so building twice from the same input gives two distinct keys. Absolute
 * URLs are split so that the path and query are stored as a relative Uri and the scheme, host and
 * port become a single-host DownloadHosts. Relative URLs need hosts supplied from outside. The
 * Create factories check input from two DTO types or a raw string, and they return null with a
 * logged warning when the URL is malformed. The private fields are the serialized data-contract
 * members.
 */
using System;
using System.Runtime.Serialization;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate;
using Dorleren.Omt.Service.Update;
using Networking.Omt.Dto.Common;
using NLog;

namespace Dorleren.Omt.Service.Download
{
    [DataContract]
    [KnownType(typeof(DownloadHosts))]
    [KnownType(typeof(UpdateKey))]
    public class Downloadable : IDownloadable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        [DataMember(Order = 0, Name = "DownloadKey")]
        private readonly string m_downloadKey;
        [DataMember(Order = 1, Name = "UpdateKey")]
        private readonly IUpdateKey m_updateKey;
        [DataMember(Order = 2, Name = "DeliverablePathAndQuery")]
        private readonly Uri m_deliverablePathAndQuery;
        [DataMember(Order = 3, Name = "ManifestUrl")]
        private readonly Uri m_manifestUrl;
        [DataMember(Order = 4, Name = "DeliverableMd5")]
        private readonly string m_deliverableMd5;
        [DataMember(Order = 5, Name = "Size")]
        private readonly long? m_size;
        [DataMember(Order = 6, Name = "DownloadHosts")]
        private readonly IDownloadHosts m_downloadHosts;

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

        /// <summary>
        /// Same field as Md5; both return the normalized checksum.
        /// </summary>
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
                throw new ArgumentNullException("updateKey");
            }

            // A relative path cannot be resolved without hosts. A null URL is allowed and skips
            // this check.
            if (deliverableUrl != null && !deliverableUrl.IsAbsoluteUri && hosts == null)
            {
                throw new ArgumentException("Hosts must be non-null for relative URLs.");
            }

            m_downloadKey = Guid.NewGuid().ToString();
            m_updateKey = updateKey;
            if (deliverableUrl != null && deliverableUrl.IsAbsoluteUri)
            {
                // remove host portion of download url if supplied
                m_deliverablePathAndQuery = new Uri(deliverableUrl.PathAndQuery, UriKind.Relative);

                // use the supplied host as the DownloadHosts object
                var hostString = deliverableUrl.GetLeftPart(UriPartial.Authority); // Scheme, Host, Port
                m_downloadHosts = new DownloadHosts(new Uri(hostString));
            }
            else
            {
                // A relative or null URL is stored unchanged, and the caller's hosts are used,
                // which may be null when the URL is null.
                m_deliverablePathAndQuery = deliverableUrl;
                m_downloadHosts = hosts;
            }
            m_manifestUrl = manifestUrl;
            m_size = size;
            // Normalizes the checksum so it compares equal however it was formatted. For example,
            // "AB-CD-EF" becomes "abcdef".
            m_deliverableMd5 = md5 == null ?
                null :
                md5.ToLower().Replace("-", "");  // remove "-" from MD5 checksums so it is checksum base 16 and lower case
        }

        /// <summary>
        /// Checks the DTO, parses its URL as the kind the DTO declares, and returns null instead of
        /// throwing when parsing fails. The manifest URL is always null here.
        /// </summary>
        public static Downloadable Create(IUpdateKey updateKey, Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate.UrlDto deliverableUrlDto, IDownloadHosts hosts)
        {
            if (deliverableUrlDto == null)
            {
                throw new ArgumentNullException("deliverableUrlDto");
            }

            if (deliverableUrlDto.IsRelative && hosts == null)
            {
                throw new ArgumentException("Hosts must be non-null for relative URLs.");
            }

            // The DTO's flag, not the string's content, decides how the URL is parsed. An
            // absolute-looking string flagged relative is therefore parsed as relative.
            var uriKind = deliverableUrlDto.IsRelative ? UriKind.Relative : UriKind.Absolute;

            if (!Uri.TryCreate(deliverableUrlDto.Url, uriKind, out Uri deliverableUrl))
            {
                Logger.Warn($"Url {deliverableUrlDto.Url} is not well formed for kind {uriKind}. Returning null...");
                return null;
            }

            return new Downloadable(updateKey, deliverableUrl, null, hosts, deliverableUrlDto.Md5, deliverableUrlDto.Size);
        }

        /// <summary>
        /// Same checks and parsing as the overload above, for the networking DTO type.
        /// </summary>
        public static Downloadable Create(IUpdateKey updateKey, Networking.Omt.Dto.Common.UrlDto deliverableUrlDto, IDownloadHosts hosts)
        {
            if (deliverableUrlDto == null)
            {
                throw new ArgumentNullException("deliverableUrlDto");
            }

            if (deliverableUrlDto.IsRelative && hosts == null)
            {
                throw new ArgumentException("Hosts must be non-null for relative URLs.");
            }

            var uriKind = deliverableUrlDto.IsRelative ? UriKind.Relative : UriKind.Absolute;

            if (!Uri.TryCreate(deliverableUrlDto.Url, uriKind, out Uri deliverableUrl))
            {
                Logger.Warn($"Url {deliverableUrlDto.Url} is not well formed for kind {uriKind}. Returning null...");
                return null;
            }

            return new Downloadable(updateKey, deliverableUrl, null, hosts, deliverableUrlDto.Md5, deliverableUrlDto.Size);
        }

        /// <summary>
        /// The raw string must be an absolute, well-formed URL, otherwise this returns null. It is
        /// split into a relative path-and-query and a single host before reaching the constructor,
        /// so the constructor's relative branch keeps that split.
        /// </summary>
        public static Downloadable Create(IUpdateKey updateKey, string deliverableUrl, string md5 = null, long? size = null)
        {
            if (deliverableUrl == null || !Uri.IsWellFormedUriString(deliverableUrl, UriKind.Absolute))
            {
                Logger.Warn($"Url {deliverableUrl} is not well formed for kind {UriKind.Absolute}. Returning null...");
                return null;
            }

            // remove host portion of download url if supplied
            var url = new Uri(deliverableUrl, UriKind.Absolute);
            var downloadPath = new Uri(url.PathAndQuery, UriKind.Relative);
            var hostString = url.GetLeftPart(UriPartial.Authority); // Scheme, Host, Port
            var hosts = new DownloadHosts(new Uri(hostString));

            return new Downloadable(updateKey, downloadPath, null, hosts, md5, size);
        }

        /// <summary>
        /// Falls back to the manifest URL when there is no deliverable path.
        /// </summary>
        public override string ToString()
        {
            return $"{AssociatedUpdateKey} - {DeliverablePathAndQuery ?? ManifestUrl}";
        }
    }
}
