/*
 * Immutable record of one downloaded file: the key of the downloadable it came from, where it was
 * written, and its MD5. The constructor rejects a blank key or path with ArgumentException. The
 * MD5 is stored exactly as given and may be null.
 */
using System;

namespace Dorleren.Omt.Service.Download
{
    public class DownloadFile : IDownloadFile
    {
        private readonly string m_downloadableKey;
        private readonly string m_filePath;
        private readonly string m_md5;

        public string DownloadableKey { get { return m_downloadableKey; } }
        public string FilePath { get { return m_filePath; } }
        public string Md5 { get { return m_md5; } }

        public DownloadFile(string downloadableKey, string filePath, string md5)
        {
            if (string.IsNullOrWhiteSpace(downloadableKey))
            {
                throw new ArgumentException("Downloadable key argument can not be empty.");
            }

            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentException("File path argument can not be empty.");
            }

            m_downloadableKey = downloadableKey;
            m_filePath = filePath;
            m_md5 = md5;
        }
    }
}
