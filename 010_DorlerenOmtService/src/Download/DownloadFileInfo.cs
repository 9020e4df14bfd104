/*
 * Pairs a local file path with its download status. The constructor rejects a null, empty or
 * whitespace path with an ArgumentException that names the parameter.
 */
using System;

namespace Dorleren.Omt.Service.Download
{
    public class DownloadFileInfo
    {
        private readonly string m_filePath;
        private readonly DownloadStatus m_status;

        public string FilePath
        {
            get { return m_filePath; }
        }

        public DownloadStatus Status
        {
            get { return m_status; }
        }

        public DownloadFileInfo(string filePath, DownloadStatus status)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(filePath));
            }

            m_filePath = filePath;
            // The status is stored as given, with no range check.
            m_status = status;
        }
    }
}
