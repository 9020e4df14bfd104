/*
 * Builds map update results for two targets, installing through a computer and installing on a
 * device, by combining an already loaded map update with its download details. Each class keeps
 * the loaded update and forwards its identity, version, naming and EULA properties to it, adding
 * only what the details supply. Both classes are made through a static Create. Create rejects null
 * or blank arguments with an exception, but returns null when the details give nothing usable: no
 * valid computer install URL, or no device content. A device update can be turned into a reinstall
 * copy with AsReinstall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate;
using Dorleren.Omt.Service.Download;
using NLog;

namespace Dorleren.Omt.Service.Update.Map
{
    public class ComputerMapUpdate : IComputerMapUpdate
    {
        private readonly IPreloadedMapUpdate m_preloaded;
        private readonly Uri m_manifest;
        private readonly IDownloadHosts m_downloadHosts;
        /// <summary>
        /// Comes from the caller rather than from the loaded update, unlike most of the other
        /// properties.
        /// </summary>
        private readonly string m_displayLocale;
        private readonly string m_bundleName;

        public bool CanAutoStartDownload { get { return m_preloaded.CanAutoStartDownload; } }
        public string ReleaseNotes { get { return m_preloaded.ReleaseNotes; } }
        public Uri Manifest { get { return m_manifest; } }
        public string BundleName { get { return m_bundleName; } }
        public IDownloadHosts DownloadHosts { get { return m_downloadHosts; } }

        public static ComputerMapUpdate Create(IPreloadedMapUpdate preloaded,
                                               DownloadDetailsResponse details, 
                                               string displayLocale,
                                               string bundleName)
        {
            if (preloaded == null) { throw new ArgumentNullException("preloaded"); }
            if (details == null) { throw new ArgumentNullException("details"); }
            if (string.IsNullOrWhiteSpace(displayLocale)) { throw new ArgumentException("displayLocale can not be empty"); }
            if (string.IsNullOrWhiteSpace(bundleName)) { throw new ArgumentException("bundleName can not be empty"); }

            Uri manifestUri;
            // Only a well-formed absolute URI is accepted as the manifest. A relative or malformed
            // value is logged and gives null instead of an exception, unlike the argument checks
            // above.
            if (!Uri.TryCreate(details.ComputerInstallUrl, UriKind.Absolute, out manifestUri))
            {
                Logger.Warn("Manifest URI {0} is not well-formed. Ignoring", details.ComputerInstallUrl);
                return null;
            }

            return new ComputerMapUpdate (preloaded, new DownloadHosts (details.DownloadHosts), manifestUri, displayLocale, bundleName);
        }

        private ComputerMapUpdate (IPreloadedMapUpdate preloaded,
                                   IDownloadHosts hosts,
                                   Uri manifest,
                                   string displayLocale,
                                   string bundleName)
        {
            m_preloaded = preloaded;
            m_downloadHosts = hosts;
            m_manifest = manifest;
            m_displayLocale = displayLocale;
            m_bundleName = bundleName;
        }

        #region IMapUpdate Implementation

        public IUpdateKey UpdateKey { get { return m_preloaded.UpdateKey; } }
        public bool IsReinstall { get { return m_preloaded.IsReinstall; } }
        public string PartNumber { get { return m_preloaded.PartNumber; } }
        public string ProductKey { get { return m_preloaded.ProductKey; } }
        public MapUpdateType UpdateType { get { return m_preloaded.UpdateType; } }
        public int MajorVersion { get { return m_preloaded.MajorVersion; } }
        public int MinorVersion { get { return m_preloaded.MinorVersion; } }
        public string ProductGroup { get { return m_preloaded.ProductGroup; } }
        public string DisplayLocale { get { return m_displayLocale; } }
        public string DisplayName { get { return m_preloaded.DisplayName; } }
        public DateTime? ExpirationDate { get { return m_preloaded.ExpirationDate; } }

        public IReadOnlyList<Uri> EulaUrls
        {
            get
            {
                // A missing EULA list reads as empty. Otherwise each read copies it into a new
                // list, so later changes to the loaded update's collection do not reach a list
                // already returned.
                if (m_preloaded.EulaUrls == null)
                {
                    return new List<Uri>().AsReadOnly();
                }

                return  m_preloaded.EulaUrls.ToList ().AsReadOnly();
            }
        }

        #endregion IMapUpdate Implementation

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger ();
    }

    public class DeviceMapUpdate : IDeviceMapUpdate
    {
        private readonly IPreloadedMapUpdate m_preloaded;
        private readonly List<IMapContent> m_content = new List<IMapContent>();
        /// <summary>
        /// Bytes of existing device content that this update affects: the first replacement size
        /// found plus the sizes of all listed removals. It is set once in the constructor.
        /// </summary>
        private readonly long m_estimatedSizeOfExistingContent;
        /// <summary>
        /// These lists are filled only when the details list items to remove; otherwise the initial
        /// empty lists stay.
        /// </summary>
        private readonly List<string> m_filesToRemove = new List<string>();
        private readonly List<string> m_partNumbersToRemove = new List<string>();
        private readonly string m_displayLocale;

        #region IMapUpdate Implementation

        public IUpdateKey UpdateKey { get { return m_preloaded.UpdateKey; } }
        public bool IsReinstall { get { return m_preloaded.IsReinstall; } }
        public string PartNumber { get { return m_preloaded.PartNumber; } }
        public string ProductKey { get { return m_preloaded.ProductKey; } }
        public MapUpdateType UpdateType { get { return m_preloaded.UpdateType; } }
        public int MajorVersion { get { return m_preloaded.MajorVersion; } }
        public int MinorVersion { get { return m_preloaded.MinorVersion; } }
        public string ProductGroup { get { return m_preloaded.ProductGroup; } }
        public string DisplayName { get { return m_preloaded.DisplayName; } }
        public DateTime? ExpirationDate { get { return m_preloaded.ExpirationDate; } }

        public IReadOnlyList<Uri> EulaUrls
        {
            get
            {
                if (m_preloaded.EulaUrls == null)
                {
                    return new List<Uri>().AsReadOnly();
                }

                return m_preloaded.EulaUrls.ToList().AsReadOnly();
            }
        }

        #endregion IMapUpdate Implementation

        public bool CanAutoStartDownload { get { return m_preloaded.CanAutoStartDownload; } }
        public string ReleaseNotes { get { return m_preloaded.ReleaseNotes; } }
        public IReadOnlyList<IMapContent> Content { get { return m_content.AsReadOnly(); } }
        
        public IReadOnlyList<IMapContent> AllContent
        {
            get
            {
                // Each top-level item is followed by its sub-region descendants, so item A (with
                // descendants A1 and A2) and item B give A, A1, A2, B. A new list is built on each
                // read.
                var all = new List<IMapContent> ();
                foreach (var item in m_content)
                {
                    all.Add(item);
                    all.AddRange(item.SubRegionDescendants);
                }

                return all.AsReadOnly ();
            }
        }

        public IReadOnlyList<string> FilesToRemove { get { return m_filesToRemove.AsReadOnly(); } }
        public IReadOnlyList<string> PartNumbersToRemove { get { return m_partNumbersToRemove.AsReadOnly(); } }
        public long EstimatedSizeOfExistingContent { get { return m_estimatedSizeOfExistingContent; } }
        public string DisplayLocale
        {
            get { return m_displayLocale; }
        }

        /// <summary>
        /// Looks for the first nonzero size of content to be replaced, in list order and depth
        /// first. An item's own ContentToReplace wins; otherwise its smaller options are searched
        /// before the next item is checked. If the first item has no replacement but one of its
        /// smaller options replaces 500 bytes, the result is 500 and later items are not checked.
        /// Gives 0 when nothing is found.
        /// </summary>
        private static long GetReplacementContentSize(IEnumerable<DeliverableContent> content)
        {
            foreach (var item in content)
            {
                if (item.ContentToReplace != null && item.ContentToReplace.SizeInBytes != 0)
                {
                    return item.ContentToReplace.SizeInBytes;
                }

                var size = GetReplacementContentSize(item.SmallerContentOptions);
                // Only a positive result from the nested search ends the loop; zero means the
                // search goes on.
                if (size > 0)
                {
                    return size;
                }
            }

            return 0;
        }

        public static DeviceMapUpdate Create(IPreloadedMapUpdate preloaded,
                                             DownloadDetailsResponse details,
                                             string displayLocale,
                                             bool deviceSupportsNMaps)
        {
            if (preloaded == null) { throw new ArgumentNullException("preloaded"); }
            if (details == null) { throw new ArgumentNullException("details"); }
            if (string.IsNullOrWhiteSpace(displayLocale)) { throw new ArgumentException("displayLocale can not be empty"); }

            var content = new List<IMapContent> ();
            if (details.AvailableContents != null)
            {
                // One hosts object is shared by all content items of this update.
                var hosts = new DownloadHosts (details.DownloadHosts);
                foreach (var item in details.AvailableContents)
                {
                    // A null result from MapContent.Create is dropped, and deviceSupportsNMaps is
                    // passed on unchanged.
                    var mapContent = MapContent.Create(preloaded.UpdateKey, item, hosts, null, deviceSupportsNMaps);
                    if (mapContent != null)
                    {
                        content.Add (mapContent);
                    }
                }
            }

            // Do not create the update if we have no content in it.  (This happens when we have no license or no region filter matches.)
            if (!content.Any())
            {
                return null;
            }

            // Reaching this point means AvailableContents was non-null, which the size search in
            // the constructor relies on.
            return new DeviceMapUpdate (preloaded, details, content, displayLocale);
        }

        private DeviceMapUpdate(IPreloadedMapUpdate preloaded,
                                DownloadDetailsResponse details,
                                List<IMapContent> contents,
                                string displayLocale)
        {
            m_preloaded = preloaded;
            m_content = contents;
            m_displayLocale = displayLocale;

            var replacementSize = GetReplacementContentSize (details.AvailableContents);

            // Get all the items to remove.
            if (details.FilesToRemove != null)
            {
                // Make sure there is no chance in the file names matching those in the part number lists.
                m_filesToRemove = details
                                 .FilesToRemove
                                 .Where (x => x.IsFileName && x.Identifier != null)
                                 .Select (x => x.Identifier)
                                 .ToList ();

                // The complementary filter: entries that are not file names become part numbers.
                m_partNumbersToRemove = details
                                       .FilesToRemove
                                       .Where (x => !x.IsFileName && x.Identifier != null)
                                       .Select (x => x.Identifier)
                                       .ToList ();

                // Every removal entry's size is added, including entries with a null identifier
                // that joined neither list. With a replacement size of 500 and removals of 100 and
                // 200 bytes, the estimate is 800.
                replacementSize += details.FilesToRemove.Sum (x => x.SizeInBytes);
            }

            // Without a removal list, the estimate is the replacement size alone.
            m_estimatedSizeOfExistingContent = replacementSize;
        }

        #region Reinstall Logic

        /// <summary>
        /// Copy constructor behind AsReinstall: only a reinstallOverride of true swaps in the
        /// loaded update's reinstall form, while null or false keeps the same loaded object.
        /// </summary>
        private DeviceMapUpdate(DeviceMapUpdate other, bool? reinstallOverride = null)
        {
            // Set the reinstall flag
            m_preloaded = reinstallOverride == true
                            ? other.m_preloaded.AsReinstall()
                            : other.m_preloaded;

            // Copy
            m_content = new List<IMapContent> (other.Content);
            m_displayLocale = other.DisplayLocale;
            m_estimatedSizeOfExistingContent = other.EstimatedSizeOfExistingContent;
            m_filesToRemove = new List<string> (other.FilesToRemove);
            m_partNumbersToRemove = new List<string> (other.PartNumbersToRemove);
        }

        /// <summary>
        /// Returns a copy marked as a reinstall and leaves this instance unchanged.
        /// </summary>
        public DeviceMapUpdate AsReinstall()
        {
            return new DeviceMapUpdate (this, true);
        }

        #endregion Reinstall Logic
    }
}
