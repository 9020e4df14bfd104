/*
 * Names the download job to cancel by its id, which may be null.
 */
namespace Dorleren.Omt.Service.Download
{
    public class DownloadCancellationRequest
    {
        public string JobId { get; set; }

        public DownloadCancellationRequest(string jobId)
        {
            JobId = jobId;
        }
    }
}
