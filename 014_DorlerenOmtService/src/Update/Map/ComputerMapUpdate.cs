using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Download;
using Networking.Omt.Dto.MapUpdateService;
using NLog;

namespace Dorleren.Omt.Service.Update.Map {
    /// <summary>
    /// Single instance of an available Computer map update
    /// </summary>
    public class ComputerMapUpdate : IComputerMapUpdate {
        /// <summary>
        /// Logs a warning when the manifest address from the service is not a valid absolute URI.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IPreloadedMapUpdate m_preloaded;
        private readonly Uri m_manifest;
        private readonly IDownloadHosts m_downloadHosts;

        private readonly string m_displayLocale;
        private readonly string m_bundleName;


        public bool CanAutoStartDownload {
            get { return m_preloaded.CanAutoStartDownload; }
        }

        public string ReleaseNotes {
            get { return m_preloaded.ReleaseNotes; }
        }

        public Uri Manifest {
            get { return m_manifest; }
        }

        public string BundleName {
            get { return m_bundleName; }
        }

        /// <summary>
        /// Download hosts used to download map updates
        /// </summary>
        public IDownloadHosts DownloadHosts {
            get { return m_downloadHosts; }
        }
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

        /// <summary>
        /// Locale used to retrieve update from server. This determines the localize map name that will be retrieved.
        /// </summary>
        public string DisplayLocale {
            get { return m_displayLocale; }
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
            // Returns an empty list rather than null, and copies the preloaded URLs so later
            // changes to the source do not show through.
            get {
                if (m_preloaded.EulaUrls == null) {
                    return new List<Uri>().AsReadOnly();
                }
                return m_preloaded.EulaUrls.ToList().AsReadOnly();
            }
        }

        /// <summary>
        /// Create a new computer map update
        /// </summary>
        /// <param name="preloaded">Preloaded map update containing common map information</param>
        /// <param name="details">Download details containing the path to the computer bundle</param>
        /// <param name="displayLocale">The locale requested by the caller of IMapUpdateClient.GetUpdates()</param>
        /// <param name="bundleName">The name of the computer bundle (e.g. Drive51)</param>
        public static ComputerMapUpdate Create(IPreloadedMapUpdate preloaded, DownloadedDetailsResponse details, string displayLocale, string bundleName) {
            if (preloaded == null) {
                throw new ArgumentNullException("preloaded");
            }
            if (details == null) {
                throw new ArgumentNullException("details");
            }
            if (string.IsNullOrWhiteSpace(displayLocale)) {
                throw new ArgumentException("displayLocale can not be empty");
            }
            if (string.IsNullOrWhiteSpace(bundleName)) {
                throw new ArgumentException("bundleName can not be empty");
            }

            // Only an absolute URI is accepted here, because the manifest is fetched directly and
            // never resolved against a download host.
            Uri manifestUri;
            if (!Uri.TryCreate(details.ComputerInstallUrl, UriKind.Absolute, out manifestUri)) {
                Logger.Warn("Manifest URI " + details.ComputerInstallUrl + " is not well-formed. Ignoring");
                return null;
            }

            // Builds the hosts from the details' primary foreground and background hosts with no
            // fallback hosts. A null or malformed host string throws here; it is not turned into a
            // null result.
            var hosts = new DownloadHosts(new Uri(details.DownloadHosts.ForegroundPrimaryHost), new Uri(details.DownloadHosts.BackgroundPrimaryHost), new List<Uri>());
            return new ComputerMapUpdate(preloaded, hosts, manifestUri, displayLocale, bundleName);
        }

        /// <summary>
        /// Private so that every instance goes through Create and its checks.
        /// </summary>
        private ComputerMapUpdate(IPreloadedMapUpdate preloaded, IDownloadHosts hosts, Uri manifest, string displayLocale, string bundleName) {
            m_preloaded = preloaded;
            m_downloadHosts = hosts;
            m_manifest = manifest;
            m_displayLocale = displayLocale;
            m_bundleName = bundleName;
        }
    }
}
