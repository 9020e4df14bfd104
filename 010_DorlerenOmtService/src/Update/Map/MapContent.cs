using System;
using NLog;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// Default implementation of the <see cref="IMapContent"/>
    /// </summary>
    public class MapContent : IMapContent
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly List<IAdditionalContent> m_additionalContent = new List<IAdditionalContent>();
        private readonly List<IMapContent> m_subRegions = new List<IMapContent>();
        private readonly IUpdateKey m_key;
        private readonly string m_partNumber;
        private readonly string m_partNumberToReplace;
        private readonly string m_parentPartNumber;
        private readonly string m_displayName;
        private readonly string m_contentType;
        private readonly bool m_isPackage;
        private readonly bool m_isRecommended;
        private readonly bool m_isReinstallOnly;
        private readonly string m_locale;
        private readonly Uri m_previewImage;
        private readonly IDownloadable m_downloadable;
        private readonly IDownloadHosts m_downloadHosts;

        /// <summary>
        /// Gets the <seealso cref="IUpdateKey"/>
        /// </summary>
        public IUpdateKey UpdateKey => m_key;

        /// <summary>
        /// Gets a part number which can be used to identify this content
        /// </summary>
        public string PartNumber => m_partNumber;

        /// <summary>
        /// Gets the part number which this content should replace. When an update is performed,
        /// this content (or the device's corresponding data type) will be replaced with this content.
        /// </summary>
        public string PartNumberToReplace => m_partNumberToReplace;

        /// <summary>
        /// Gets the part-number for the parent region.
        /// </summary>
        public string ParentRegionPartNumber => m_parentPartNumber;

        /// <summary>
        /// Gets a localized display name for this content
        /// </summary>
        public string DisplayName => m_displayName;

        /// <summary>
        /// Gets the content type determining how this content is intended to be used
        /// </summary>
        public string ContentType => m_contentType;

        /// <summary>
        /// Gets whether the download for this downloadable is an archive file (i.e. a .zip file)
        /// </summary>
        public bool IsPackage => m_isPackage;

        /// <summary>
        /// Gets whether this content is the recommended based on current product line and could be ignored by the client
        /// </summary>
        public bool IsRecommended => m_isRecommended;

        /// <summary>
        /// Gets whether this content is only eligible for re-installation. If true, this content is not a replacement and
        /// the same Part number might already exist localized to a region without this property set.
        /// </summary>
        public bool IsReinstallOnly => m_isReinstallOnly;

        /// <summary>
        /// Gets whether this mapProduct is a sub-region (i.e. it has a parent region)
        /// </summary>
        public bool IsSubRegion => !string.IsNullOrWhiteSpace(m_parentPartNumber);

        /// <summary>
        /// Gets a locale describing which language content this downloadable applies to - null in the case of global or non-linguistic content
        /// </summary>
        public string Locale => m_locale;

        /// <summary>
        /// Gets a url which identifies a preview image for this content or null if none is available
        /// </summary>
        public Uri PreviewImage => m_previewImage;

        /// <summary>
        /// Gets content which contains the image and associated content necessary to support this map on a device
        /// </summary>
        public IDownloadable Downloadable => m_downloadable;

        /// <summary>
        /// Gets the download hosts from which this content can be downloaded
        /// </summary>
        public IDownloadHosts DownloadHosts => m_downloadHosts;

        /// <summary>
        /// Gets the size of the image in bytes
        /// </summary>
        public long ImageSize => this.Downloadable?.Size ?? 0;
        
        /// <summary>
        /// Gets additional download content which will likely enable the maps to work when operating on a device
        /// </summary>
        public IReadOnlyList<IAdditionalContent> AdditionalContent => m_additionalContent.AsReadOnly();

        /// <summary>
        /// Gets zero or more additional maps which might also be available covering a subset of the map data for which this map covers.
        /// </summary>
        public IReadOnlyList<IMapContent> SubRegionChildren => m_subRegions.AsReadOnly();

        /// <summary>
        /// Gets zero or more additional maps which might also be available covering a subset of the map data for which this map covers nested in their descendants
        /// </summary>
        public IReadOnlyList<IMapContent> SubRegionDescendants
        {
            get
            {
                // The descendant list is rebuilt on every read, depth-first with each child
                // followed by its own descendants, e.g. children A(A1) and B give A, A1, B.
                var all = new List<IMapContent>();
                foreach (var child in m_subRegions)
                {
                    all.Add(child);
                    all.AddRange(child.SubRegionDescendants);
                }
                return all.AsReadOnly();
            }
        }

        /// <summary>
        /// Initializes a new instance of the MapContent class from the protocol-buffer entities returned from the service
        /// </summary>
        /// <param name="key">The update key with which this content is associated</param>
        /// <param name="content">The downloadable content from the service</param>
        /// <param name="hosts">hosts from which this content may be downloaded (only required for when relative urls are provided in content DTO)</param>
        public static MapContent Create(IUpdateKey key, DeliverableContent content, IDownloadHosts hosts, string parentPartNumber, bool deviceSupportsNMaps)
        {
            // Unlike AdditionalContent.Create, a null key or content throws here, while missing
            // URLs only return null.
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            if (null == content)
                throw new ArgumentNullException(nameof(content));
            if (null == content.Urls)
            {
                Logger.Warn("Can not create MapContent. DeliverableContent does not have any UrlDtos.");
                return null;
            }

            var deliverableUrl = content.Urls.FirstOrDefault(x => x.Type == Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.UrlTypeEnum.Deliverable);
            var manifestUrl = content.Urls.FirstOrDefault(x => x.Type == Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.UrlTypeEnum.Manifest);

            if (manifestUrl == null && deliverableUrl == null)
            {
                Logger.Warn("Can not create MapContent. DeliverableContent does not have a manifest or deliverable.");
                return null;
            }

            // Content is rejected when both URLs are present but report different sizes, because a
            // single size is kept for the pair.
            if (manifestUrl != null && deliverableUrl != null && manifestUrl.Size != deliverableUrl.Size)
            {
                Logger.Warn("Deliverable and manifest size do not match.");
                return null;
            }

            return new MapContent(key, content, hosts, parentPartNumber, deviceSupportsNMaps);
        }

        /// <summary>
        /// Initializes a new instance of the MapContent class from the protocol-buffer entities returned from the service
        /// </summary>
        /// <param name="key">The update key with which this content is associated</param>
        /// <param name="content">The downloadable content from the service</param>
        /// <param name="hosts">hosts from which this content may be downloaded (only required for when relative urls are provided in content DTO)</param>
        private MapContent(IUpdateKey key, DeliverableContent content, IDownloadHosts hosts, string parentPartNumber, bool deviceSupportsNMaps)
        {
            m_key = key;
            m_partNumber = content.PartNumber;
            m_partNumberToReplace = content.PartNumberToReplace;
            // This is null for top-level content, which makes IsSubRegion false.
            m_parentPartNumber = parentPartNumber;
            m_displayName = content.DisplayName;
            m_isPackage = content.IsPackage;
            m_isRecommended = content.IsRecommended;
            m_isReinstallOnly = content.IsReinstallOnly;
            m_contentType = content.ContentType;
            m_locale = content.Locale;
            m_parentPartNumber = parentPartNumber;
            m_downloadHosts = hosts;

            Uri deliverableUri = null;
            string deliverableMd5 = null;

            Uri manifestUri = null;
            long? deliverableFileSize = null;
            foreach (var url in content.Urls)
            {
                // Relative URLs without hosts are skipped one by one, so a content item with only
                // relative URLs ends up with a Downloadable that has no deliverable or manifest.
                if (hosts == null && url.IsRelative)
                {
                    // Cannot do much with a relative URL if there aren't any hosts from which to download it!
                    Logger.Warn("Relative URLs require download hosts. Ignoring relative URL {0}", url.Url);
                    continue;
                }
                switch (url.Type)
                {
                    // Deliverable
                    case Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.UrlTypeEnum.Deliverable:
                        // A failed parse leaves the previously parsed URI at null, because
                        // TryCreate sets its out value to null on failure; the MD5 and size are
                        // not taken.
                        if (!Uri.TryCreate(url.Url, UriKind.RelativeOrAbsolute, out deliverableUri))
                        {
                            Logger.Warn("Unable to create deliverable from url: {0}", url.Url);
                            break;
                        }
                        deliverableMd5 = url.Md5;
                        // The first size found, whether from the deliverable or the manifest, is
                        // kept. Create has already required the two sizes to match when both are
                        // present.
                        deliverableFileSize = deliverableFileSize ?? url.Size;
                        break;
                    // Manifest
                    case Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.UrlTypeEnum.Manifest:
                        if (!Uri.TryCreate(url.Url, UriKind.RelativeOrAbsolute, out manifestUri))
                        {
                            Logger.Warn("Unable to create manifest from url: {0}", url.Url);
                            break;
                        }
                        deliverableFileSize = deliverableFileSize ?? url.Size;
                        break;
                    // PreviewImage
                    case Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.UrlTypeEnum.PreviewImage:
                        // Writes straight into the readonly field, which is allowed only inside
                        // the constructor.
                        if (!Uri.TryCreate(url.Url, UriKind.Absolute, out m_previewImage))
                        {
                            Logger.Warn("Unable to create preview image from url: {0}", url.Url);
                        }
                        break;
                    default:
                        Logger.Debug<string, Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.UrlTypeEnum>
                            ("Ignored url encountered: {0} ({1})", url.Url, url.Type);
                        break;
                }
            }
            
            m_downloadable = new Downloadable(key, deliverableUri, manifestUri, hosts, deliverableMd5, deliverableFileSize);
            
            // Additional content is keyed by part number, so a later entry with the same part
            // number replaces an earlier one. A null part number would throw here.
            var additionalContent = new Dictionary<string, IAdditionalContent>();
            foreach (var additionalContentDto in content.AdditionalContent ?? Enumerable.Empty<DeliverableContent>())
            {
                var downloadable = Dorleren.Omt.Service.Update.Map.AdditionalContent.Create(key, additionalContentDto, hosts);
                if (downloadable != null)
                {
                    additionalContent[downloadable.PartNumber] = downloadable;
                }
            }

            foreach (var extraContentDto in content.ExtraContents ?? Enumerable.Empty<DeliverableContent>())
            {
                // The nested additional content of each extra item is added before the extra item
                // itself, so the extra item wins on a shared part number.
                foreach (var childAdditionalContent in extraContentDto.AdditionalContent ?? Enumerable.Empty<DeliverableContent>())
                {
                    var childDownloadable = Dorleren.Omt.Service.Update.Map.AdditionalContent.Create(key, childAdditionalContent, hosts);
                    if (childDownloadable != null)
                    {
                        additionalContent[childDownloadable.PartNumber] = childDownloadable;
                    }
                }
                // This overwrites the DTO's content type in place. "SupplementalMaps" becomes "NMaps",
                // or "SupplementalMaps1" on a device without NMaps support; other types are kept.
                extraContentDto.ContentType = extraContentDto.ContentType == "SupplementalMaps" ? (deviceSupportsNMaps ? "NMaps" : "SupplementalMaps1") : extraContentDto.ContentType;
                var added = Dorleren.Omt.Service.Update.Map.AdditionalContent.Create(key, extraContentDto, hosts);
                if (added != null)
                {
                    additionalContent[added.PartNumber] = added;
                }
            }
            foreach (var subRegionDto in content.SmallerContentOptions ?? Enumerable.Empty<DeliverableContent>())
            {
                // This recurses, and each sub-region records this content's part number as its
                // parent. Sub-regions that return null are left out.
                var subRegion = Create(key, subRegionDto, hosts, content.PartNumber, deviceSupportsNMaps);
                if (subRegion != null)
                {
                    m_subRegions.Add(subRegion);
                }
            }

            // The dictionary's value order is not guaranteed, so the order of AdditionalContent
            // does not follow the service order.
            m_additionalContent.AddRange(additionalContent.Values);
        }
    }
}
