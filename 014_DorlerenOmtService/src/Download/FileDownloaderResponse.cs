/*
 * Result of a download run: the deliverable files fetched, plus manifest groups, each linking a
 * downloadable to the files listed in its manifest. Both constructors copy their sequences once
 * into lists, so later enumeration cannot rerun a lazy source. They turn null into an empty
 * sequence, so these properties are never null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace Dorleren.Omt.Service.Download
{
    public class FileDownloaderResponse
    {
        public IEnumerable<IDownloadFile> Deliverables { get; }
        public IEnumerable<ManifestGroup> ManifestGroups { get; }

        public FileDownloaderResponse(IEnumerable<IDownloadFile> deliverables, IEnumerable<ManifestGroup> manifestGroups)
        {
            var deliverableList = deliverables?.ToList();

            Deliverables = deliverableList ?? Enumerable.Empty<IDownloadFile>();

            var manifestGroupList = manifestGroups?.ToList();

            ManifestGroups = manifestGroupList ?? Enumerable.Empty<ManifestGroup>();
        }

        public class ManifestGroup
        {
            public IDownloadable Downloadable { get; }
            public IEnumerable<IDownloadFile> ManifestDownloads { get; }

            /// <summary>
            /// The downloadable is required; a null manifest-download sequence becomes empty.
            /// </summary>
            public ManifestGroup(IDownloadable downloadable, IEnumerable<IDownloadFile> manifestDownloads)
            {
                if (downloadable == null)
                {
                    throw new ArgumentNullException(nameof(downloadable));
                }

                this.Downloadable = downloadable;

                var manifestDownloadsList = manifestDownloads?.ToList();

                ManifestDownloads = manifestDownloadsList ?? Enumerable.Empty<IDownloadFile>();
            }
        }
    }
}
