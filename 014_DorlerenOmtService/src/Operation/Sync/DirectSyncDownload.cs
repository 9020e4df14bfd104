/*
 * Describes one direct sync download as either a remote source, given by a relative URI, or a
 * local file path; instances are built only through the two factory methods and cannot change
 * afterward.
 */
using System;


namespace Dorleren.Omt.Service.Operation.Sync
{
    public class DirectSyncDownload
    {
        private readonly string m_dataTypeName;
        public string DataTypeName { get { return m_dataTypeName; } }
        private readonly Uri m_connectRelativePath;
        public Uri ConnectRelativePath { get { return m_connectRelativePath; } }
        private readonly string m_localFilePath;
        public string LocalFilePath { get { return m_localFilePath; } }

        public static DirectSyncDownload CreateLocalFileSync(string dataTypeName, string localPath)
        {
            return new DirectSyncDownload(dataTypeName, null, localPath);
        }

        public static DirectSyncDownload CreateRemoteFileSync(string dataTypeName, Uri connectRelativePath)
        {
            return new DirectSyncDownload(dataTypeName, connectRelativePath, String.Empty);
        }

        private DirectSyncDownload(string dataTypeName, Uri connectRelativePath, string localPath)
        {
            m_dataTypeName = dataTypeName;
            m_connectRelativePath = connectRelativePath;
            m_localFilePath = localPath;
        }

        /// <summary>
        /// The remote form is told apart only by a non-null URI; the local form stores a null URI
        /// and the remote form an empty local path, so passing null to CreateRemoteFileSync yields
        /// an object that reports itself as local.
        /// </summary>
        public bool IsRemoteFileSync()
        {
            return m_connectRelativePath != null;
        }
    }
}
