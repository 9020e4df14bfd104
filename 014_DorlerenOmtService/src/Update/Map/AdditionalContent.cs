/*
 * Describes an extra downloadable item tied to an update key, built from a service DTO. The static
 * Create checks the DTO's URLs and, when the content cannot be fetched, logs a warning and returns
 * null rather than throwing. The private constructor then wraps the chosen deliverable and
 * manifest URLs, download hosts, checksum and size in a Downloadable that backs most of the
 * properties. BuildFileName later derives the name used for the content on a device from the
 * device XML's input-to-unit data type location.
 */
namespace Dorleren.Omt.Service.Update.Map
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;

    using Dorleren.Omt.Service.Download;
    using Dorleren.Omt.Service.Util;

    using Networking.Omt.Dto.Common;
    using Networking.Omt.Dto.MapUpdateService;

    using NLog;

    using DeliverableContent = Networking.Omt.Dto.MapUpdateService.DeliverableContent;

    using IDownloadable = Download.IDownloadable;

    [DataContract]
    public class AdditionalContent : IAdditionalContent
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly Downloadable m_downloadable;
        private readonly bool m_isReinstallOnly;
        private readonly string m_partNumber;
        private readonly string m_locale;
        private readonly string m_contentType;

        public string DownloadKey => m_downloadable.DownloadKey;
        public IUpdateKey AssociatedUpdateKey => m_downloadable.AssociatedUpdateKey;
        public IDownloadHosts DownloadHosts => m_downloadable.DownloadHosts;
        /// <summary>
        /// RelativeUrl and DeliverablePathAndQuery return the same URI; Md5 and DeliverableMd5
        /// below also return one shared value.
        /// </summary>
        public Uri RelativeUrl => m_downloadable.DeliverablePathAndQuery;
        public Uri DeliverablePathAndQuery => m_downloadable.DeliverablePathAndQuery;
        public Uri ManifestUrl => m_downloadable.ManifestUrl;
        public long? Size => m_downloadable.Size;
        public string Md5 => m_downloadable.DeliverableMd5;
        public string DeliverableMd5 => m_downloadable.DeliverableMd5;
        public string ContentType => m_contentType;

        public string Locale => m_locale;

        public string PartNumber => m_partNumber;
        public bool IsReinstallOnly => m_isReinstallOnly;

        public static AdditionalContent Create(IUpdateKey key, DeliverableContent content, IDownloadHosts hosts)
        {
            // A null content or a null URL list both give null; the log falls back to "-" when no
            // part number is known.
            if (content?.Urls == null)
            {
                Logger.Warn($"Content has no URLs. Not creating additional content {content?.PartNumber ?? "-"}.");
                return null;
            }

            // Without hosts, at least one URL must be absolute. An empty list passes this check
            // because All is true for no elements, and then fails further down.
            if (hosts == null && content.Urls.All(x => x.IsRelative))
            {
                Logger.Warn($"Relative URLs require download hosts. Not creating additional content {content.PartNumber}.");
                return null;
            }

            // Only the first URL of each type is looked at; any further ones are ignored.
            UrlDto deliverable = content.Urls.FirstOrDefault(x => x.Type == UrlType.Deliverable);
            UrlDto manifest = content.Urls.FirstOrDefault(x => x.Type == UrlType.Manifest);

            Uri deliverableUri = null;
            Uri manifestUri = null;
            // The deliverable may be relative or absolute, while the manifest must be absolute. A
            // URL that fails to parse is logged and treated as absent.
            if (deliverable != null && !Uri.TryCreate(deliverable.Url, UriKind.RelativeOrAbsolute, out deliverableUri))
            {
                Logger.Warn($"Deliverable URL {deliverable.Url} is malformed.");
            }
            if (manifest != null && !Uri.TryCreate(manifest.Url, UriKind.Absolute, out manifestUri))
            {
                Logger.Warn($"Manifest URL {manifest.Url} is malformed.");
            }

            // For example, a content with only a relative manifest URL and no deliverable ends
            // here, because the manifest fails the absolute parse.
            if (deliverableUri == null && manifestUri == null)
            {
                Logger.Warn($"AdditionalContent must have a deliverable or manifest URL. Not creating additional content {content.PartNumber}.");
                return null;
            }

            // Deliverable size wins when present. For example, deliverable size null and manifest
            // size 2048 give 2048.
            long? size = deliverable?.Size != null ? deliverable?.Size : manifest?.Size;
            return new AdditionalContent(key, hosts, deliverableUri, manifestUri, size, content.ContentType, content.Locale, content.PartNumber, deliverable?.Md5, content.IsReinstallOnly);
        }

        AdditionalContent(IUpdateKey key, IDownloadHosts hosts, Uri deliverableUrl, Uri manifestUrl, long? size, string contentType, string locale, string partNumber, string md5, bool isReinstallOnly)
        {
            // Create already guarantees both conditions; these checks hold the constructor's own
            // invariant, since it is private and only reached through Create.
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            if (deliverableUrl == null && manifestUrl == null)
            {
                throw new ArgumentException("Either the deliverable URL or manifest URL must be populated");
            }

            m_downloadable = new Downloadable(key, deliverableUrl, manifestUrl, hosts, md5, size);
            m_contentType = contentType;
            m_locale = locale;
            m_partNumber = partNumber;
            m_isReinstallOnly = isReinstallOnly;
        }

        public string BuildFileName(DeviceXmlUtil.XmlDevice xmlDevice, bool forceUseUrlFilename = false)
        {
            // Without a data type for this content type in the input-to-unit direction, the device
            // has no place for the content, so null is returned.
            var dataType = xmlDevice.GetDataType(ContentType, DeviceXmlUtil.TransferDirection.InputToUnit);
            if (dataType == null)
            {
                return null;
            }

            var deviceFileName = dataType.Location.BaseName;

            if (string.IsNullOrWhiteSpace(deviceFileName) || forceUseUrlFilename)
            {
                // if no file name has been configured, make on up using either the deliverable path, partnumber, or random file name as the basefilename
                string urlFileName = m_downloadable?.DeliverablePathAndQuery?.ToString().Split('?')[0] ?? PartNumber ?? Path.GetRandomFileName();
                // The query is cut off before taking the last path segment. For example,
                // "maps/abc.img?x=1" gives "abc.img", and a part number with no separators is used
                // unchanged.
                deviceFileName = Path.GetFileName(urlFileName);
            }

            // A configured extension replaces the current one, except for ASR content (any case).
            // For example, "abc.img" with extension "gmp" becomes "abc.gmp".
            if (!string.IsNullOrWhiteSpace(dataType.Location.FileExtension) && !string.Equals("ASR", ContentType, StringComparison.InvariantCultureIgnoreCase))
            {
                deviceFileName = Path.ChangeExtension(deviceFileName, dataType.Location.FileExtension);
            }

            return deviceFileName;
        }

        public override string ToString()
        {
            // Uses "_" when there is no part number.
            return $"{PartNumber ?? "_"} - {m_downloadable}";
        }
    }
}
