/*
 * Turns one DeliverableContent record from the map update service into an IMapContent. Create
 * checks the URL list and returns null for unusable records. The private constructor then picks
 * out the delivery, manifest and preview-image URLs and builds the Downloadable. It also collects
 * additional content from two places into one set keyed by part number. Finally it calls Create
 * again for each smaller content option, which builds a tree of sub-regions whose parent part
 * number is the enclosing content's part number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;
using NLog;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.MapUpdateService;

namespace Dorleren.Omt.Service.Update.Map {

    public class MapContent : IMapContent {

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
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
        /// <summary>
        /// The constructor fills this list in one step at its end, from a dictionary keyed by part
        /// number, so each part number appears at most once.
        /// </summary>
        private readonly List<IAdditionalContent> m_additionalContent = new List<IAdditionalContent>();
        private readonly IDownloadable m_downloadable;
        private readonly IDownloadHosts m_downloadHosts;
        /// <summary>
        /// Holds only direct children built from SmallerContentOptions. Children that Create
        /// rejected are left out.
        /// </summary>
        private readonly List<IMapContent> m_subRegions = new List<IMapContent>();

        public IUpdateKey UpdateKey {
            get { return m_key; }
        }

        public string PartNumber {
            get { return m_partNumber; }
        }

        public string PartNumberToReplace {
            get { return m_partNumberToReplace; }
        }

        public string ParentRegionPartNumber {
            get { return m_parentPartNumber; }
        }

        public string DisplayName {
            get { return m_displayName; }
        }

        public string ContentType {
            get { return m_contentType; }
        }
        public bool IsPackage {
            get { return m_isPackage; }
        }
        public bool IsRecommended {
            get { return m_isRecommended; }
        }

        public bool IsReinstallOnly {
            get { return m_isReinstallOnly; }
        }

        /// <summary>
        /// Content created with a null or blank parentPartNumber counts as top-level. Sub-regions
        /// always get their parent's part number.
        /// </summary>
        public bool IsSubRegion {
            get { return !string.IsNullOrWhiteSpace(m_parentPartNumber); }
        }

        public string Locale {
            get { return m_locale; }
        }

        public Uri PreviewImage {
            get { return m_previewImage; }
        }

        public IDownloadable Downloadable {
            get { return m_downloadable; }
        }

        public IDownloadHosts DownloadHosts {
            get { return m_downloadHosts; }
        }

        /// <summary>
        /// Falls back to 0 when there is no downloadable or it has no size.
        /// </summary>
        public long ImageSize {
            get { return m_downloadable?.Size ?? 0; }
        }

        public IReadOnlyList<IAdditionalContent> AdditionalContent {
            get { return m_additionalContent.AsReadOnly(); }
        }

        /// <summary>
        /// Direct sub-regions of this content
        /// </summary>
        public IReadOnlyList<IMapContent> SubRegionChildren {
            get { return m_subRegions.AsReadOnly(); }
        }

        /// <summary>
        /// All sub-regions of this content, including sub-regions-of-sub-regions
        /// </summary>
        public IReadOnlyList<IMapContent> SubRegionDescendants {
            // Rebuilt on every read as a depth-first, parent-before-children list. For example, if
            // A has children B and C, and B has child D, A's descendants are B, D, C.
            get {
                var regions = new List<IMapContent>();
                foreach (var region in m_subRegions) {
                    regions.Add(region);
                    regions.AddRange(region.SubRegionDescendants);
                }
                return regions.AsReadOnly();
            }
        }

        /// <summary>
        /// Throws on a null key or content. Returns null, after a warning, when Urls is null, when
        /// there is neither a Manifest nor a Delivery URL, or when their sizes disagree.
        /// </summary>
        public static MapContent Create(IUpdateKey key, DeliverableContent content, IDownloadHosts hosts, string parentPartNumber, bool deviceSupportsNMaps) {
            if (key == null) {
                throw new ArgumentNullException("key");
            }
            if (content == null) {
                throw new ArgumentNullException("content");
            }
            if (content.Urls == null) {
                Logger.Warn("Can not create MapContent. DeliverableContent does not have any UrlDtos.");
                return null;
            }

            var firstManifest = content.Urls.FirstOrDefault(x => x.Type == UrlType.Manifest);
            var firstDeliverable = content.Urls.FirstOrDefault(x => x.Type == UrlType.Delivery);
            if (firstDeliverable == null && firstManifest == null) {
                Logger.Warn("Can not create MapContent. DeliverableContent does not have a manifest or deliverable.");
                return null;
            }

            // Only the first URL of each type is compared. For example, a delivery of size 100 and
            // a manifest of size 120 reject the content. If only one of the two types exists, no
            // size check is made.
            if (firstDeliverable != null && firstManifest != null && firstDeliverable.Size != firstManifest.Size) {
                Logger.Warn("Deliverable and manifest size do not match.");
                return null;
            }

            return new MapContent(key, content, hosts, parentPartNumber, deviceSupportsNMaps);
        }

        private MapContent(IUpdateKey key, DeliverableContent content, IDownloadHosts hosts, string parentPartNumber, bool deviceSupportsNMaps) {
            m_key = key;
            m_partNumber = content.PartNumber;
            m_partNumberToReplace = content.PartNumberToReplace;
            m_parentPartNumber = parentPartNumber;
            m_displayName = content.DisplayName;
            m_isPackage = content.IsPackage;
            m_isRecommended = content.IsRecommended;
            m_isReinstallOnly = content.IsReinstallOnly;
            m_contentType = content.ContentType;
            m_locale = content.Locale;
            m_parentPartNumber = parentPartNumber;
            m_downloadHosts = hosts;

            Uri deliveryUri = null;
            string md5 = null;
            Uri manifestUri = null;
            long? size = null;
            // Every URL of a given type is processed in list order. Each Delivery entry reassigns
            // deliveryUri and md5. The size stays at the first non-null size seen on a Delivery or
            // Manifest entry.
            foreach (var deliverableContentUrl in content.Urls) {
                // A relative URL has nothing to resolve against without download hosts, so it is
                // skipped when hosts is null.
                if (hosts == null && deliverableContentUrl.IsRelative) {
                    Logger.Warn("Relative URLs require download hosts. Ignoring relative URL " + deliverableContentUrl.Url);
                    continue;
                }

                switch (deliverableContentUrl.Type) {
                    case UrlType.Delivery:
                        // Relative delivery URLs are accepted here because the
                        // relative-without-hosts case was already filtered out above.
                        if (!Uri.TryCreate(deliverableContentUrl.Url, UriKind.RelativeOrAbsolute, out deliveryUri)) {
                            Logger.Warn("Unable to create deliverable from url: " + deliverableContentUrl.Url);
                            continue;
                        }
                        md5 = deliverableContentUrl.Md5;
                        size = size ?? deliverableContentUrl.Size;
                        break;
                    case UrlType.Manifest:
                        if (!Uri.TryCreate(deliverableContentUrl.Url, UriKind.RelativeOrAbsolute, out manifestUri)) {
                            Logger.Warn("Unable to create manifest from url: " + deliverableContentUrl.Url);
                            continue;
                        }
                        size = size ?? deliverableContentUrl.Size;
                        break;
                    case UrlType.PreviewImage:
                        // Preview images must be absolute, because they are not downloaded through
                        // the hosts.
                        if (!Uri.TryCreate(deliverableContentUrl.Url, UriKind.Absolute, out m_previewImage)) {
                            Logger.Warn("Unable to create preview image from url: " + deliverableContentUrl.Url);
                            continue;
                        }
                        break;
                    default:
                        Logger.Debug($"Ignored url encountered: {deliverableContentUrl.Url} ({deliverableContentUrl.Type})");
                        break;
                }
            }

            // Built even if only one of deliveryUri or manifestUri was found. Create guarantees
            // that at least one such URL was present, but it may have failed to parse.
            m_downloadable = new Downloadable(key, deliveryUri, manifestUri, hosts, md5, size);

            // Keyed by part number, so a later entry with the same part number replaces an earlier
            // one. Entries from ExtraContents therefore override matching top-level
            // AdditionalContent.
            var additionalContentDict = new Dictionary<string, IAdditionalContent>();

            // Additional content can be listed under AdditionalContent on a content item
            foreach (var deliverableContent in content.AdditionalContent ?? Enumerable.Empty<DeliverableContent>()) {
                var additional = Dorleren.Omt.Service.Update.Map.AdditionalContent.Create(key, deliverableContent, hosts);
                if (additional != null) {
                    additionalContentDict[additional.PartNumber] = additional;
                }
            }

            // Additional content can also be listed under ExtraContents on the subregion they are included with
            foreach (var extraContent in content.ExtraContents ?? Enumerable.Empty<DeliverableContent>()) {
                foreach (var deliverableContent in extraContent.AdditionalContent ?? Enumerable.Empty<DeliverableContent>()) {
                    var additional = Dorleren.Omt.Service.Update.Map.AdditionalContent.Create(key, deliverableContent, hosts);
                    if (additional != null) {
                        additionalContentDict[additional.PartNumber] = additional;
                    }
                }

                // Device NMaps capability may override the ContentType of SupplementalMaps; other types are kept
                string contentType = extraContent.ContentType == "SupplementalMaps"
                    ? (deviceSupportsNMaps ? "NMaps" : "SupplementalMaps1")
                    : extraContent.ContentType;

                // The with expression copies the record with only ContentType changed, so the
                // incoming DTO itself is left unmodified. For example, with deviceSupportsNMaps
                // false, SupplementalMaps becomes SupplementalMaps1.
                var modContent = extraContent with { ContentType = contentType };

                // The extra content itself is added after its own nested additional items. If they
                // share a part number, the extra content wins.
                var extra = Dorleren.Omt.Service.Update.Map.AdditionalContent.Create(key, modContent, hosts);
                if (extra != null) {
                    additionalContentDict[extra.PartNumber] = extra;
                }
            }

            // Smaller content options are actually sub-regions
            foreach (var smallerContentOption in content.SmallerContentOptions ?? Enumerable.Empty<DeliverableContent>()) {
                // Recursion passes along the same key, hosts and NMaps flag, with this content's
                // part number as the parent. This makes each child report IsSubRegion as true.
                var subRegion = Create(key, smallerContentOption, hosts, content.PartNumber, deviceSupportsNMaps);
                if (subRegion != null) {
                    m_subRegions.Add(subRegion);
                }
            }

            // Appended only after every source has been merged, so duplicates never reach the
            // list.
            m_additionalContent.AddRange(additionalContentDict.Values);
        }
    }
}
