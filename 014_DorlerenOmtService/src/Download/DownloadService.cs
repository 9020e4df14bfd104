using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Download
{
    /// <summary>
    /// The download service that clients call: it hands the downloads of a job to the file
    /// downloader and answers with the downloaded files.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DownloadService : IDownloadService
    {
        private readonly IFileDownloader m_fileDownloader;

        public DownloadService(IFileDownloader fileDownloader)
        {
            m_fileDownloader = fileDownloader ?? throw new ArgumentNullException(nameof(fileDownloader));
        }

        public async Task<DownloadResponse> DownloadAsync(DownloadRequest request)
        {
            var response = await m_fileDownloader.DownloadAsync(request.Downloadables, CancellationToken.None, null);
            return new DownloadResponse(request.JobId, response.Deliverables.Concat(response.ManifestGroups.SelectMany(g => g.ManifestDownloads)));
        }

        public void SetDownloadPriority(DownloadPriority priority)
        {
            m_fileDownloader.DownloadPriority = priority;
        }
    }
}
