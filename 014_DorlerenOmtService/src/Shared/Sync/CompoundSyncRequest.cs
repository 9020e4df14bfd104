/*
 * Carries one device and the software updates, direct downloads and IQ items to sync to it, plus
 * flags for automatic runs and for suppressing the active-tracker error. It uses settable
 * properties and no checks.
 */
using System;
using System.Collections.Generic;

using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Sync;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Shared.Sync
{
    public class CompoundSyncRequest
    {
        public IDetailedDevice Device { get; set; }

        public Boolean IsAutomatic { get; set; }

        public Boolean SuppressActiveTrackerError { get; set; }

        public List<ISoftwareUpdate> Software { get; set; }

        public List<DirectSyncDownload> DirectDownloads { get; set; }

        public List<IIqItem> IqItems { get; set; }
    }
}
