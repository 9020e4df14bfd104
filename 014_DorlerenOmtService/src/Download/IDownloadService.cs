using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Download
{
    /// <summary>
    /// SetDownloadPriority changes the priority of ongoing downloads.
    /// </summary>
    public interface IDownloadService
    {
        Task<DownloadResponse> DownloadAsync(DownloadRequest request);

        void SetDownloadPriority(DownloadPriority priority);
    }
}
