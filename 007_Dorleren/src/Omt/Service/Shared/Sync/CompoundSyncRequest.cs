using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Sync;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Util.Net.OAuth;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Shared.Sync
{
    /// <summary>
    /// Data transfer object containing information needed to perform synchronization of a device. This object will be
    /// serialized so that one type of service doesn't require a reference to another type of service DLL. Thus the
    /// serialization requires the WCF service to have proper binding configuration.
    /// </summary>
    public class CompoundSyncRequest
    {
        /// <summary>
        /// Device containing synchronization information.
        /// </summary>
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// OAuth token.
        /// </summary>
        public OAuthData OAuthData { get; set; }

        /// <summary>
        /// Whether this is an automatic sync.
        /// </summary>
        public bool IsAutomatic { get; set; }

        /// <summary>
        /// Whether to suppress active tracker errors.
        /// </summary>
        public bool SuppressActiveTrackerError { get; set; }

        /// <summary>
        /// The locale of the client. Used for operations which require culture-specific resources, ex. maps.
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// Downloaded software updates.
        /// </summary>
        public List<ISoftwareUpdate> Software { get; set; }

        /// <summary>
        /// Direct downloads.
        /// </summary>
        public List<DirectSyncDownload> DirectDownloads { get; set; }

        /// <summary>
        /// Downloaded Connect IQ items.
        /// </summary>
        public List<IIqItem> IqItems { get; set; }

        /// <summary>
        /// Whether the client has the capability of sending various usage data, namely, sync start or failure analytics.
        /// </summary>
        public bool CanSendUsageData { get; set; }
    }
}
