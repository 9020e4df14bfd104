/*
 * Names a job and the downloadables whose status is being asked for.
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
            // ToList always copies into a new list, so the ?? only applies when the argument is
            // null, which yields an empty list.
            Downloadables = (downloadables == null ? null : downloadables.ToList()) ?? new List<IDownloadable>();
        }

        /// <summary>
        /// Single-item form; a null item throws rather than becoming a null list entry.
        /// </summary>
        public DownloadStatusRequest(string jobId, IDownloadable downloadable)
        {
            if (downloadable == null)
            {
                throw new ArgumentNullException("downloadable");
            }

            JobId = jobId;
            Downloadables = new List<IDownloadable>
            {
                downloadable
            };
        }
    }
}
