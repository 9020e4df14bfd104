using System.Threading.Tasks;
using DeviceXmlUtil;
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// Installs run as tracked operations. Start returns an operation, which is then continued,
    /// polled for status, awaited, cancelled or acknowledged.
    /// </summary>
    public interface IDlcService
    {
        Task<GetDlcUpdatesResponse> GetExternalDlcUpdatesAsync(XmlDevice xmlDevice, System.Uri endpoint);
        Task<GetDlcUpdatesResponse> GetSafetyCameraUpdatesAsync(GetDlcUpdatesRequest request);
        Task<ProductDownloadDetailsResponse> GetProductDownloadDetailsAsync(ProductDownloadDetailsRequest request);

        /// <summary>
        /// Starts the install without awaiting it. Use the returned operation with
        /// GetInstallDlcResultAsync or WhenCompleteAsync.
        /// </summary>
        StartOperationResponse StartDlcInstall(InstallDlcRequest request);

        void ContinueDlcInstall(ContinueDlcInstallRequest request);
        Task<InstallDlcResponse> GetInstallDlcResultAsync(OperationRequest request);

        GetOperationStatusesResponse GetOperationStatuses(GetOperationStatusesRequest request);
        GetAllOperationStatusesResponse GetAllOperationStatuses();
        GetOperationQueueStatusResponse GetOperationQueueStatus();

        Task WhenCompleteAsync(OperationsRequest request);
        void CancelOperation(OperationsRequest request);
        void AcknowledgeOperation(AcknowledgeRequest request);
    }
}
