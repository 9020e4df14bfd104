/*
 * Result of a download request: an optional job id plus the files involved. A null file sequence
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Download
{
    public class DownloadResponse
    {
        private readonly string m_jobId;
        private readonly IList<IDownloadFile> m_files;

        public string JobId
        {
            get { return m_jobId; }
        }

        public IList<IDownloadFile> Files
        {
            get { return m_files; }
        }

        public DownloadResponse(string jobId, IEnumerable<IDownloadFile> files)
        {
            if (files == null)
            {
                throw new ArgumentNullException("files");
            }

            m_jobId = jobId;
            // An IList argument is kept as is, so the caller's later changes show in Files. Other
            // sequences are copied once.
            m_files = files as IList<IDownloadFile> ?? files.ToList();
        }
    }
}
