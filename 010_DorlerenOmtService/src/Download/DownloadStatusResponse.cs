/*
 * Status reply for a job: its id and one info entry per file.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Download
{
    public class DownloadStatusResponse
    {
        private readonly string m_jobId;
        private readonly List<DownloadFileInfo> m_files;

        public string JobId
        {
            get { return m_jobId; }
        }

        public IList<DownloadFileInfo> Files
        {
            get { return m_files; }
        }

        public DownloadStatusResponse(string jobId, List<DownloadFileInfo> infos)
        {
            m_jobId = jobId;
            // A null list becomes empty. A non-null list is kept as is, not copied.
            m_files = infos ?? new List<DownloadFileInfo>();
        }
    }
}
