/*
 * Session-bound WCF contract to start a download, set the download priority synchronously, and set
 * a download schedule.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Download
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IDownloadService
    {
        [OperationContract]
        Task<DownloadResponse> DownloadAsync(DownloadRequest request);

        [OperationContract]
        void SetDownloadPriority(DownloadPriority priority);

        [OperationContract]
        Task SetDownloadScheduleAsync(DownloadScheduleRequest request);
    }
}
