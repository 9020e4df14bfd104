/*
 * Immutable result pairing a job id with its downloaded files. A null file sequence throws.
 */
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
                throw new System.ArgumentNullException("files");
            }

            m_jobId = jobId;
            // An IList argument is kept as is; any other sequence is materialized once so repeated
            // reads do not enumerate it again.
            m_files = files as IList<IDownloadFile> ?? files.ToList();
        }
    }
}
