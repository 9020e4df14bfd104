using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Download;
using Networking.Omt.Dto.MapUpdateService;
using NLog;

namespace Dorleren.Omt.Service.Update.Map {

    public static class DeviceMapUpdateExtensions {
        /// <summary>
        /// Get a recommended deliverable or just the first one if there are no recommended
        /// deliverables.
        /// </summary>
        public static IMapContent Recommended(this IDeviceMapUpdate update) {
            return update.AllContent.FirstOrDefault(x => x.IsRecommended) 
                ?? update.AllContent.First();
        }

        /// <summary>
        /// Updates contain both a locale-specific name and a map info name. In cases where a
        /// localized name is available, it will be provided here.
        /// </summary>
        public static string LocalizedDisplayName(this IDeviceMapUpdate update) {
            // Recommended never returns null, since it either finds an item or throws, so the
            // fallback to the update's own name does not run.
            var recommended = update.Recommended();
            return recommended != null ? recommended.DisplayName : update.DisplayName;
        }
    }

    /// <summary>
    /// Details about a single update available on the map update servers
    /// </summary>
    public class DeviceMapUpdate : IDeviceMapUpdate
    {

        private readonly List<IMapContent> m_content = new List<IMapContent>();
        private readonly List<string> m_filesToRemove = new List<string>();
        private readonly List<string> m_partNumbersToRemove = new List<string>();
        private readonly IPreloadedMapUpdate m_preloaded;
        private readonly long m_estimatedSizeOfExistingContent;


        private readonly string m_displayLocale;



        public IUpdateKey UpdateKey {
            get { return m_preloaded.UpdateKey; }
        }

        public bool IsReinstall {
            get { return m_preloaded.IsReinstall; }
        }

        public string PartNumber {
            get { return m_preloaded.PartNumber; }
        }

        public string ProductKey {
            get { return m_preloaded.ProductKey; }
        }

        /// <summary>
        /// The type of map update (e.g. BaseMap, CityNavigator)
        /// </summary>
        public MapUpdateType UpdateType {
            get { return m_preloaded.UpdateType; }
        }

        /// <summary>
        /// ProductGroup/MapInfo version major version
        /// </summary>
        public int MajorVersion {
            get { return m_preloaded.MajorVersion; }
        }

        /// <summary>
        /// ProductGroup/MapInfo version minor version
        /// </summary>
        public int MinorVersion {
            get { return m_preloaded.MinorVersion; }
        }

        /// <summary>
        /// Specifies which ProductGroup/MapInfo this update belongs to
        /// </summary>
        public string ProductGroup {
            get { return m_preloaded.ProductGroup; }
        }

        public string DisplayName {
            get { return m_preloaded.DisplayName; }
        }

        /// <summary>
        /// Date at which this update expires. This indicates the final date that a user can install the map.
        /// </summary>
        public DateTime? ExpirationDate {
            get { return m_preloaded.ExpirationDate; }
        }

        /// <summary>
        /// One or more Urls to the full End User License Agreement associated with this map version
        /// </summary>
        public IReadOnlyList<System.Uri> EulaUrls {
            get {
                if (m_preloaded.EulaUrls == null) {
                    return new List<Uri>().AsReadOnly();
                }
                return m_preloaded.EulaUrls.ToList().AsReadOnly();
            }
        }

        public bool CanAutoStartDownload {
            get { return m_preloaded.CanAutoStartDownload; }
        }

        public string ReleaseNotes {
            get { return m_preloaded.ReleaseNotes; }
        }

        /// <summary>
        /// List of actual deliverable content that should be downloaded for this update
        /// </summary>
        public IReadOnlyList<IMapContent> Content {
            get { return m_content.AsReadOnly(); }
        }

        /// <summary>
        /// All content in this update including that which is available on sub regions
        /// </summary>
        public IReadOnlyList<IMapContent> AllContent {
            // Builds a new flattened list on every call, with each top-level item followed by all
            // of its sub-region descendants in depth-first order.
            get {
                var content = new List<IMapContent>();
                foreach (var subContent in m_content) {
                    content.Add(subContent);
                    content.AddRange(subContent.SubRegionDescendants);
                }
                return content.AsReadOnly();
            }
        }

        /// <summary>
        /// The list of file names to remove from the device before installing the content
        /// </summary>
        public IReadOnlyList<string> FilesToRemove {
            get { return m_filesToRemove.AsReadOnly(); }
        }

        public IReadOnlyList<string> PartNumbersToRemove {
            get { return m_partNumbersToRemove.AsReadOnly(); }
        }

        /// <summary>
        /// The estimated size of any existing content that would be replaced by the content in this update.
        /// This value is 0 when no current content is expected to be replaced.
        /// </summary>
        public long EstimatedSizeOfExistingContent {
            get { return m_estimatedSizeOfExistingContent; }
        }

        /// <summary>
        /// Locale used to retrieve update from server. This determines the localize map name that will be retrieved.
        /// </summary>
        public string DisplayLocale {
            get { return m_displayLocale; }
        }

        /// <summary>
        /// The replacement size is the first non-zero replaced size found in the content tree, plus
        /// the size of every entry in FilesToRemove. Example: a replaced size of 500 and removals
        /// of 100 and 50 give 650.
        /// </summary>
        private DeviceMapUpdate(IPreloadedMapUpdate preloaded, DownloadedDetailsResponse details, List<IMapContent> contents, string displayLocale) {
            m_preloaded = preloaded;
            m_content = contents;
            m_displayLocale = displayLocale;
            var estimatedSize = GetReplacementContentSize(details.AvailableContents);
            if (details.FilesToRemove != null) {
                // Entries are split by IsFileName into file names and part numbers, and entries
                // with a null Identifier are dropped from both lists. The sum on line 402 still
                // counts the size of those dropped entries.
                m_filesToRemove = details.FilesToRemove.Where(x => x.IsFileName && x.Identifier != null).Select(x => x.Identifier).ToList();
                m_partNumbersToRemove = details.FilesToRemove.Where(x => !x.IsFileName && x.Identifier != null).Select(x => x.Identifier).ToList();
                estimatedSize += details.FilesToRemove.Sum(x => x.SizeInBytes);
            }
            m_estimatedSizeOfExistingContent = estimatedSize;
        }

        /// <summary>
        /// Copy constructor used by AsReinstall. Content is copied into a new list, but the content
        /// items themselves are shared with the source.
        /// </summary>
        private DeviceMapUpdate(DeviceMapUpdate other, bool? reinstallOverride = null) {
            // Only the value true swaps in the reinstall form of the preloaded data; null and
            // false keep the original.
            m_preloaded = reinstallOverride == true
                ? other.m_preloaded.AsReinstall()
                : other.m_preloaded;
            m_content = new List<IMapContent>(other.Content);
            m_displayLocale = other.DisplayLocale;
            m_filesToRemove = new List<string>(other.m_filesToRemove);
            m_partNumbersToRemove = new List<string>(other.m_partNumbersToRemove);
            m_estimatedSizeOfExistingContent = other.EstimatedSizeOfExistingContent;
        }

        /// <summary>
        /// Create a new device map update. This will return null if the details are not well-formed or can not be parsed.
        /// </summary>
        /// <param name="preloaded">Preloaded map update containing common map information</param>
        /// <param name="details">Download detailing available content for the device map update</param>
        /// <param name="displayLocale">The locale requested by the caller of IMapUpdateClient.GetUpdates()</param>
        /// <param name="deviceSupportsNMaps">Device supports NMaps. Set to false when installing SupplementalMaps1 instead of NMaps.</param>
        public static DeviceMapUpdate Create(IPreloadedMapUpdate preloaded, DownloadedDetailsResponse details, string displayLocale, bool deviceSupportsNMaps) {
            if (preloaded == null) {
                throw new ArgumentNullException("preloaded");
            }
            if (details == null) {
                throw new ArgumentNullException("details");
            }
            if (string.IsNullOrWhiteSpace(displayLocale)) {
                throw new ArgumentException("displayLocale can not be empty");
            }

            var content = new List<IMapContent>();
            if (details.AvailableContents != null) {
                // All content items share one hosts object. A null or malformed primary host
                // throws here instead of giving a null result.
                var hosts = new DownloadHosts(new Uri(details.DownloadHosts.ForegroundPrimaryHost), new Uri(details.DownloadHosts.BackgroundPrimaryHost), new List<Uri>());
                foreach (var deliverableContent in details.AvailableContents) {
                    // The null argument marks these items as top level; only sub-regions get a
                    // parent part number.
                    var c = MapContent.Create(preloaded.UpdateKey, deliverableContent, hosts, null, deviceSupportsNMaps);
                    if (c != null) {
                        content.Add(c);
                    }
                }
            }

            if (!content.Any()) {
                return null;
            }

            return new DeviceMapUpdate(preloaded, details, content, displayLocale);
        }

        /// <summary>
        /// Returns size of any deliverable content in the given content tree that will be replaced by incoming updates.
        /// In the case that the max size option has been limited (size-checked or otherwise), the responsibility to sum
        /// up the content is on the consumer, rather than the service, which may return an answer based on the largest
        /// possible variation of the content.
        /// </summary>
        /// <param name="content">The deliverable content to inspect</param>
        /// <returns>The existing content size</returns>
        private static long GetReplacementContentSize(IEnumerable<DeliverableContent> content) {
            if (content == null) {
                return 0;
            }
            foreach (var c in content) {
                if (c.ContentToReplace != null && c.ContentToReplace.SizeInBytes != 0) {
                    return c.ContentToReplace.SizeInBytes;
                }
                var childSize = GetReplacementContentSize(c.SmallerContentOptions);

                if (childSize > 0) {
                    return childSize;
                }
            }

            return 0;
        }

        /// <summary>
        /// Return a new object with the same data as this, but with the Preloaded data set up to indicate
        /// a reinstallation. This is used with the GetReinstalls() method in the IMapUpdateClient interface.
        /// </summary>
        public DeviceMapUpdate AsReinstall() {
            return new DeviceMapUpdate(this, true);
        }
    }
}
