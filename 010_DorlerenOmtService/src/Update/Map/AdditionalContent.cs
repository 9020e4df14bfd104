using System;
using System.IO;
using NLog;
using System.Runtime.Serialization;
using System.Linq;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// Immutable Class representing additional optional content for map updates
    /// </summary>
    [DataContract]
    public class AdditionalContent : IAdditionalContent, IDownloadable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly Downloadable m_downloadable;

        /// <summary>
        /// Gets a key which provides the unique identifier for a downloadable file (or package of files)
        /// </summary>
        public string DownloadKey => m_downloadable.DownloadKey;

        /// <summary>
        /// Gets the update key for which this content is associated
        /// </summary>
        public IUpdateKey AssociatedUpdateKey => m_downloadable.AssociatedUpdateKey;

        /// <summary>
        /// Gets the download hosts from which this content can be downloaded
        /// </summary>
        public IDownloadHosts DownloadHosts => m_downloadable.DownloadHosts;

        /// <summary>
        /// Gets the (optional) deliverable relative URL, which, when combined with <see cref="IDownloadHosts"/> from which this content can be downloaded
        /// can be used to form a URL to download this content. 
        /// </summary>
        /// <remarks>
        /// Note that the query portion may be parsed to include additional data while the original 
        /// PathAndQuery is returned - the path and query are always unescaped
        /// </remarks>
        public Uri RelativeUrl => m_downloadable.DeliverablePathAndQuery;

        /// <summary>
        /// Gets the (optional) Deliverable relative URL, which, when combined with <see cref="DownloadHosts"/>
        /// from which this content can be downloaded can be used to form a URL to download the archive file. 
        /// </summary>
        /// <remarks>Note that the query portion may be parsed to include additional data while the original PathAndQuery is returned - the path and query are always unescaped.</remarks>
        public Uri DeliverablePathAndQuery => m_downloadable.DeliverablePathAndQuery;
        
        /// <summary>
        /// Gets the (optional) manifest Url as specified in the update request
        /// </summary>
        public Uri ManifestUrl => m_downloadable.ManifestUrl;

        /// <summary>
        /// Gets the size of this image
        /// </summary>
        public long? Size => m_downloadable.Size;

        /// <summary>
        /// Gets the deliverable's MD5 hash code to be used to verify the file's integrity
        /// </summary>
        public string Md5 => m_downloadable.DeliverableMd5;

        /// <summary>
        /// Gets the deliverable's MD5 hash code to be used to verify the file's integrity
        /// </summary>
        public string DeliverableMd5 => m_downloadable.DeliverableMd5;

        /// <summary>
        /// Gets the content type of this component
        /// </summary>
        public string ContentType => m_contentType;

        /// <summary>
        /// Gets the locale for this additional content
        /// </summary>
        public string Locale => m_locale;

        /// <summary>
        /// Gets the part-number for this additional content
        /// </summary>
        public string PartNumber => m_partNumber;

        /// <summary>
        /// Gets whether this additional content is intended to be downloaded only for re-installations and will
        /// be excluded when doing new downloads (i.e. does not affect an installed version with the same part-number)
        /// </summary>
        public bool IsReinstallOnly => m_isReinstallOnly;

        #region Readonly Fields

        private readonly bool m_isReinstallOnly;
        private readonly string m_partNumber;
        private readonly string m_locale;
        private readonly string m_contentType;
        #endregion

        /// <summary>
        /// Initializes a new instance of the AdditionalContent class from the protocol-buffer entities returned from the service
        /// </summary>
        /// <param name="key">The update key with which this content is associated</param>
        /// <param name="content">The additional content from the service</param>
        /// <param name="hosts">hosts from which this content may be downloaded - if null then make sure urls are not relative</param>
        public static AdditionalContent Create(IUpdateKey key, DeliverableContent content, IDownloadHosts hosts)
        {
            // Returns null rather than throwing when the content or its URL list is missing; the
            // part number in the message falls back to "-".
            if (content?.Urls == null)
            {
                Logger.Warn($"Content has no URLs. Not creating additional content {content?.PartNumber ?? "-"}.");
                return null;
            }

            // Rejects the content only when every URL is relative and there are no hosts; one
            // absolute URL among relative ones lets it through.
            if (hosts == null && content.Urls.All(x => x.IsRelative))
            {
                Logger.Warn($"Relative URLs require download hosts. Not creating additional content {content.PartNumber}.");
                return null;
            }

            // Only the first URL of each type is used; later duplicates of the same type are
            // ignored.
            var deliverableUrl = content.Urls.FirstOrDefault(x => x.Type == Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.UrlTypeEnum.Deliverable);
            var manifestUrl = content.Urls.FirstOrDefault(x => x.Type == Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.UrlTypeEnum.Manifest);
            Uri deliverableUri = null;
            Uri manifestUri = null;

            // The deliverable may be relative, to be combined with the download hosts, while the
            // manifest below must be absolute.
            if (deliverableUrl != null && !Uri.TryCreate(deliverableUrl.Url, UriKind.RelativeOrAbsolute, out deliverableUri))
            {
                Logger.Warn($"Deliverable URL {deliverableUrl.Url} is malformed.");
            }

            // A manifest URL that fails to parse is only logged, so content can still be built
            // from the deliverable alone.
            if (manifestUrl != null && !Uri.TryCreate(manifestUrl.Url, UriKind.Absolute, out manifestUri))
            {
                Logger.Warn($"Manifest URL {manifestUrl.Url} is malformed.");
            }

            // Both URLs can end up null after parsing failures; this check keeps the constructor's
            // own guard from throwing.
            if (deliverableUri == null && manifestUri == null)
            {
                Logger.Warn($"AdditionalContent must have a deliverable or manifest URL. Not creating additional content {content.PartNumber}.");
                return null;
            }

            // The size comes from the deliverable and falls back to the manifest's, but the MD5
            // comes only from the deliverable, so a manifest-only item has no hash.
            return new AdditionalContent(key, hosts, deliverableUri, manifestUri,
                deliverableUrl?.Size ?? manifestUrl?.Size, content.ContentType, content.Locale, content.PartNumber, deliverableUrl?.Md5, content.IsReinstallOnly);
        }

        /// <summary>
        /// Initializes a new instance of the AdditionalContent class with the passed information
        /// </summary>
        /// <param name="key">The update key with which this content is associated</param>
        /// <param name="hosts">The (optional) hosts from which this content may be downloaded.</param>
        /// <param name="deliverableUrl">The (optional) Url from which to download Deliverable. This may either be an absolute URL or a relative path which can be combined/appended with the hosts from which this content may be downloaded</param>
        /// <param name="manifestUrl">The (optional) Url from which to download manifest. </param>
        /// <param name="size">The (optional) Size of this file in bytes</param>
        /// <param name="contentType">The content type of this component</param>
        /// <param name="locale">The locale for this additional content</param>
        /// <param name="partNumber">The part-number for this content</param>
        /// <param name="isReinstallOnly">Whether the additional content is only intended to be a re-installation and is excluded when doing new installs (i.e. does not affect an installed version with the same part-number)</param>
        /// <param name="md5">The (optional) MD5 hash code to be used to verify content integrity</param>
        private AdditionalContent(IUpdateKey key, IDownloadHosts hosts, Uri deliverableUrl, Uri manifestUrl,
            long? size, string contentType, string locale, string partNumber, string md5, bool isReinstallOnly)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            // Holds the same rule that Create checks before calling, for any other caller of this
            // constructor.
            if (null == deliverableUrl && null == manifestUrl)
                throw new ArgumentException("Either the deliverable URL or manifest URL must be populated");

            m_downloadable = new Downloadable(key, deliverableUrl, manifestUrl, hosts, md5, size);
            
            m_contentType = contentType;
            m_locale = locale;
            m_partNumber = partNumber;
            m_isReinstallOnly = isReinstallOnly;
        }

        /// <summary>
        /// Builds a file name for this additional content based on device type. It will append an extension if required.
        /// </summary>
        /// <param name="device">Target device</param>
        /// <param name="forceUseUrlFilename">Whether to use the file name from the Url regardless if FileBase is populated or not</param>
        /// <returns>the file name used to  for this content</returns>
        public string BuildFileName(IDevice device, bool forceUseUrlFilename = false)
        {
            // The device's data types are looked up by this content type and only the first match
            // is used; with no match the method returns null.
            var dataType = device.DataTypes[this.ContentType].FirstOrDefault();
            if (dataType == null)
                return null;

            var fileName = dataType.FileBase;
            // The URL name is used when the device gives no file base, or when the caller forces
            // it.
            if (string.IsNullOrWhiteSpace(fileName) || forceUseUrlFilename)
            {
                // Fallback order: deliverable path, then part number, then a random name, so a
                // name always results. Path.GetFileName takes the last segment, e.g.
                // "maps/a/file.img" gives "file.img".
                fileName = m_downloadable?.DeliverablePathAndQuery?.ToString().Split('?')[0] ??
                           PartNumber ?? Path.GetRandomFileName();
                fileName = Path.GetFileName(fileName);
            }

            // The device's extension replaces any existing one, e.g. "file.img" with "gma" gives
            // "file.gma", except for the data type named "ASR", which keeps its name as it is.
            if (!string.IsNullOrWhiteSpace(dataType.FileExtension) &&
                ! string.Equals("ASR", dataType.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                fileName = Path.ChangeExtension(fileName, dataType.FileExtension);
            }

            return fileName;
        }

        public override string ToString()
        {
            return $"{PartNumber ?? "_"} - {m_downloadable}";
        }
    }
}
