using System;
using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Operation.ConnnectIq;
using Dorleren.Omt.Service.Update.ConnectIq;

namespace Dorleren.Omt.Service.Operation.Sync.Download
{
    /// <summary>
    /// An extended SyncRequest, used internally by the OMT for a sync and an IQ install.
    /// </summary>
    public class SyncDownloadOperationRequest
    {
        private readonly IDevice m_device;
        private readonly string m_syncPath;
        private readonly bool m_isAutomatic;
        private readonly IProgress<double> m_progress;
        private readonly List<IIqItem> m_iqItemsToInstall;
        private readonly List<DirectSyncDownload> m_directSyncDownloads;

        /// <summary>
        /// The device to be synchronized.
        /// </summary>
        public IDevice Device
        {
            get { return m_device; }
        }

        /// <summary>
        /// Indicates whether synchronization is done automatically
        /// </summary>
        public bool IsAutomatic
        {
            get { return m_isAutomatic; }
        }

        /// <summary>
        /// An object that notifies of progress
        /// </summary>
        public IProgress<double> Progress
        {
            get { return m_progress; }
        }

        /// <summary>
        /// Contains the IQ items to be downloaded.
        /// </summary>
        public List<IIqItem> IqItemsToInstall
        {
            get { return m_iqItemsToInstall; }
        }

        /// <summary>
        /// A list of items to be synchronized with DorlerenConnect (DirectSync)
        /// </summary>
        public List<DirectSyncDownload> DirectSyncDownloads
        {
            get { return m_directSyncDownloads; }
        }

        /// <summary>
        /// Creates an instance of SyncDownloadOperationRequest based on a SyncRequest.
        /// </summary>
        /// <param name="progress">An IProgress to which progress information will be sent.</param>
        public SyncDownloadOperationRequest(SyncRequest request, IProgress<double> progress)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            if (request.Device == null)
            {
                throw new ArgumentException("request.Device can't be null.");
            }

            // Only the device is checked; the two lists are taken from the request as they are and
            // may be null, so readers must allow for a missing list.
            m_device = request.Device;
            m_isAutomatic = request.IsAutomatic;
            // Progress is not checked and may be null, so whoever reports progress must test it
            // first.
            m_progress = progress;
            // The request's own list instances are stored, not copies, so changes made through
            // either object show in both.
            m_directSyncDownloads = request.DirectSyncDownloads;
            m_iqItemsToInstall = request.IqItemsToInstall;
        }

        /// <summary>
        /// Creates an instance of SyncDownloadOperationRequest based on an InstallIqItemRequest.
        /// </summary>
        public SyncDownloadOperationRequest(InstallIqItemRequest request, IProgress<double> progress)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            if (request.Device == null)
            {
                throw new ArgumentException("request.Device can't be null.");
            }
            
            // Checked here because the item is wrapped in a list below, and a null entry would
            // reach the install step unnoticed.
            if (request.IqItem == null)
            {
                throw new ArgumentException("request.IqItem can't be null.");
            }

            // Built from an install request, IsAutomatic stays false and DirectSyncDownloads stays
            // null; only the single IQ item is queued.
            m_device = request.Device;
            m_progress = progress;
            // A fresh one-item list is made so callers can treat a sync and a single install alike
            // through IqItemsToInstall.
            m_iqItemsToInstall = new List<IIqItem>() { request.IqItem };
        }
    }
}
