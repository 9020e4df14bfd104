/*
 * Mutable set of inputs for a sync: the target device, deletion and error-suppression flags,
 * Connect IQ items to install, direct downloads and an automatic flag.
 */
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.DeviceSupport;
using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.ConnectIq;
using Networking.ITServices.Dto;
using Networking.ITServices.Dto.ConnectIq;


namespace Dorleren.Omt.Service.Operation.Sync
{
    public class SyncRequest
    {
        public IDevice Device { get; set; }
        /// <summary>
        /// Nullable, so a caller can leave it unset as distinct from an explicit false.
        /// </summary>
        public bool? DeleteAfterSync { get; set; }
        public bool SuppressActiveTrackerError { get; set; }
        public List<IIqItem> IqItemsToInstall { get; set; }
        public List<DirectSyncDownload> DirectSyncDownloads { get; set; }
        public bool IsAutomatic { get; set; }
    }
}
