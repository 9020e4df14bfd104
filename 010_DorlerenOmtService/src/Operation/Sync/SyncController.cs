/*
 * Describes a sync request for a device: credentials, flags, ConnectIQ items to install and a list
 * of direct downloads. A DirectSyncDownload can be made only through its two factory methods,
 * which set either a local file path or a Connect-relative Uri. IsRemoteFileSync tells the two
 * kinds apart by whether the Uri is set.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Util.Net.OAuth;

namespace Dorleren.Omt.Service.Operation.Sync
{
    public class DirectSyncDownload
    {
        private readonly string m_dataTypeName;
        private readonly Uri m_connectRelativePath;
        private readonly string m_localFilePath;

        public string DataTypeName
        {
            get { return m_dataTypeName; }
        }

        public Uri ConnectRelativePath
        {
            get { return m_connectRelativePath; }
        }

        public string LocalFilePath
        {
            get { return m_localFilePath; }
        }

        public static DirectSyncDownload CreateLocalFileSync(string dataTypeName, string localPath)
        {
            // Local downloads leave the Uri null, which is what marks them as local.
            return new DirectSyncDownload(dataTypeName, null, localPath);
        }

        public static DirectSyncDownload CreateRemoteFileSync(string dataTypeName, Uri connectRelativePath)
        {
            // Remote downloads set the local path to an empty string, not null.
            return new DirectSyncDownload(dataTypeName, connectRelativePath, string.Empty);
        }

        private DirectSyncDownload(string dataTypeName, Uri connectRelativePath, string localPath)
        {
            m_dataTypeName = dataTypeName;
            m_connectRelativePath = connectRelativePath;
            m_localFilePath = localPath;
        }

        /// <summary>
        /// Decided by the Uri alone, so a remote download created with a null Uri reports false and
        /// is treated as local.
        /// </summary>
        public bool IsRemoteFileSync()
        {
            return m_connectRelativePath != null;
        }
    }

    public class SyncRequest
    {
        public IDevice Device { get; set; }
        public OAuthData OAuthData { get; set; }
        /// <summary>
        /// Nullable, which gives a third, unset state besides true and false.
        /// </summary>
        public bool? DeleteAfterSync { get; set; }
        public bool SuppressActiveTrackerError { get; set; }
        public List<IIqItem> IqItemsToInstall { get; set; }
        public List<DirectSyncDownload> DirectSyncDownloads { get; set; }
        public string Locale { get; set; }
        public bool IsAutomatic { get; set; }
        public bool CanSendUsageData { get; set; }
    }
}
