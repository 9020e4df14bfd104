/*
 * Names a job and the downloadables to fetch for it. A null sequence becomes an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Download
{
    public class DownloadRequest
    {
        public string JobId { get; set; }
        public IList<IDownloadable> Downloadables { get; set; }

        public DownloadRequest(string jobId, IEnumerable<IDownloadable> downloadables)
        {
            JobId = jobId;

            downloadables = downloadables ?? Enumerable.Empty<IDownloadable>();

            // An incoming IList is kept as the same instance, so later caller changes show
            // through. Any other sequence is enumerated once into a new list.
            IList<IDownloadable> downloadablesList = downloadables as IList<IDownloadable> ?? downloadables.ToList();

            Downloadables = downloadablesList;
        }

        /// <summary>
        /// Single-item form; it rejects null instead of storing a null entry.
        /// </summary>
        public DownloadRequest(string jobId, IDownloadable downloadable)
        {
            if (downloadable == null)
            {

                throw new ArgumentNullException("downloadable");
            }
            JobId = jobId;
            Downloadables = new List<IDownloadable> { downloadable };
        }
    }
}
