using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Download
{
    /// <summary>
    /// Class that represents a Request which can, among other things, contain
    /// a list of IDownloadable instances to download.
    /// </summary>
    public class DownloadRequest
    {
        /// <summary>
        /// The JobId of the download.
        /// </summary>
        public string JobId { get; set; }

        public IList<IDownloadable> Downloadables { get; set; }

        public DownloadRequest(string jobId, IEnumerable<IDownloadable> downloadables)
        {
            JobId = jobId;
            downloadables = downloadables ?? Enumerable.Empty<IDownloadable>();
            // An IList argument is stored as the same instance, not copied, so later changes by
            // the caller show here. A null argument yields an empty list.
            var asList = downloadables as IList<IDownloadable> ?? downloadables.ToList();
            Downloadables = asList;
        }

        public DownloadRequest(string jobId, IDownloadable downloadable)
        {
            if (downloadable == null)
            {
                throw new System.ArgumentNullException("downloadable");
            }
            JobId = jobId;
            Downloadables = new List<IDownloadable> {downloadable};
        }
    }
}
