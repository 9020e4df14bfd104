/*
 * Immutable pairing of a file path with its download status. The path must not be null or
 * whitespace, while any status value is accepted.
 */
using System;

namespace Dorleren.Omt.Service.Download
{
    public class DownloadFileInfo
    {
        private readonly string m_filePath;
        private readonly DownloadStatus m_status;

        public string FilePath { get { return m_filePath; } }
        public DownloadStatus Status { get { return m_status; } }

        public DownloadFileInfo(string filePath, DownloadStatus status)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", "filePath");
            }

            m_filePath = filePath;
            m_status = status;
        }
    }
}
