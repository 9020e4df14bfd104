/*
 * Request object that names the job whose downloads should be cancelled.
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
