/*
 * Asks for the status of a job's downloads, given either as a sequence or as a single item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Download
{
    public class DownloadStatusRequest
    {
        public string JobId { get; set; }
        public List<IDownloadable> Downloadables { get; set; }

        public DownloadStatusRequest(string jobId, IEnumerable<IDownloadable> downloadables)
        {
            JobId = jobId;

            // A null sequence yields an empty list. Otherwise the items are copied into a new
            // list.
            List<IDownloadable> d = downloadables != null ? downloadables.ToList() : null;
            Downloadables = d ?? new List<IDownloadable>();
        }

        public DownloadStatusRequest(string jobId, IDownloadable downloadable)
        {
            // Unlike the sequence overload, this one throws on a null item.
            if (downloadable == null)
            {
                throw new ArgumentNullException(nameof(downloadable));
            }

            JobId = jobId;
            Downloadables = new List<IDownloadable> { downloadable };
        }
    }
}
