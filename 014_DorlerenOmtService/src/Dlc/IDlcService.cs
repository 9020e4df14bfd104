/*
 * Session-bound WCF contract for downloadable content: querying external and safety-camera updates
 * and product download details, then installing through an operation. StartDlcInstall returns a
 * start response, ContinueDlcInstall takes a request to continue, and GetInstallDlcResultAsync
 * fetches the result by operation. The other members report one, all or queued operation statuses,
 * wait for completion, cancel, and acknowledge. Start, continue, status, cancel and acknowledge
 * are synchronous, while queries, results and waiting return tasks.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using DeviceXmlUtil;
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Dlc
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IDlcService
    {
        [OperationContract]
        Task<GetDlcUpdatesResponse> GetExternalDlcUpdatesAsync(XmlDevice xmlDevice, System.Uri endpoint);
        [OperationContract]
        Task<GetDlcUpdatesResponse> GetSafetyCameraUpdatesAsync(GetDlcUpdatesRequest request);
        [OperationContract]
        Task<ProductDownloadDetailsResponse> GetProductDownloadDetailsAsync(ProductDownloadDetailsRequest request);

        [OperationContract]
        StartOperationResponse StartDlcInstall(InstallDlcRequest request);

        [OperationContract]
        void ContinueDlcInstall(ContinueDlcInstallRequest request);
        [OperationContract]
        Task<InstallDlcResponse> GetInstallDlcResultAsync(OperationRequest request);

        [OperationContract]
        GetOperationStatusesResponse GetOperationStatuses(GetOperationStatusesRequest request);
        [OperationContract]
        GetAllOperationStatusesResponse GetAllOperationStatuses();
        [OperationContract]
        GetOperationQueueStatusResponse GetOperationQueueStatus();

        [OperationContract]
        Task WhenCompleteAsync(OperationsRequest request);
        [OperationContract]
        void CancelOperation(OperationsRequest request);
        [OperationContract]
        void AcknowledgeOperation(AcknowledgeRequest request);
    }
}
