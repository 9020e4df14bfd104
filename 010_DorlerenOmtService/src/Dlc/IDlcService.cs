using System.ServiceModel;
using System.Threading.Tasks;

using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Dlc
{
  /// <summary>
  /// Session mode is required, so WCF refuses bindings that cannot keep a session, and the start,
  /// continue, result and acknowledge calls share one channel instance.
  /// </summary>
  [ServiceContract(SessionMode = SessionMode.Required)]
  public interface IDlcService
  {
    /// <summary>
    /// External DLC updates take their own request type, while safety cameras use the base request
    /// type. Both return the same response shape.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    Task<GetDlcUpdatesResponse> GetExternalDlcUpdatesAsync(GetExternalDlcUpdatesRequest request);

    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    Task<GetDlcUpdatesResponse> GetSafetyCameraUpdatesAsync(GetDlcUpdatesRequest request);

    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    Task<ProductDownloadDetailsResponse> GetProductDownloadDetailsAsync(ProductDownloadDetailsRequest request);

    // This method is designed to be followed by WhenCompleteAsync. It will return as soon as
    // the necessary resources are acquired and the operation may proceed.
    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    StartOperationResponse StartDlcInstall(InstallDlcRequest request);

    // Some actions require the user to provide specific authorization (eg. volume overwrite).
    // Continue the operation after the user has determined what to do next.
    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    void ContinueDlcInstall(ContinueDlcInstallRequest request);

    // This method is designed to be followed by a single call to WhenCompleteAsync.
    // It must not be called until the response to that call is received.
    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    [FaultContract(typeof (NotEnoughSpaceFault))]
    [FaultContract(typeof (OverwriteFault))]
    Task<InstallDlcResponse> GetInstallDlcResultAsync(OperationRequest request);

    /// <summary>
    /// Returns current statuses at once, unlike WhenCompleteAsync, which waits until the operations
    /// complete.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    GetOperationStatusesResponse GetOperationStatuses(GetOperationStatusesRequest request);

    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    GetAllOperationStatusesResponse GetAllOperationStatuses();

    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    GetOperationQueueStatusResponse GetOperationQueueStatus();

    // This method does not return until the designated operations are complete.
    // It is the callers responsibility to determine if the individual operations
    // had success.
    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    [FaultContract(typeof (NotEnoughSpaceFault))]
    [FaultContract(typeof (OverwriteFault))]
    Task WhenCompleteAsync(OperationsRequest request);

    /// <summary>
    /// Takes the same OperationsRequest as WhenCompleteAsync, so one call can target several
    /// operations.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    void CancelOperation(OperationsRequest request);

    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    void AcknowledgeOperation(AcknowledgeRequest request);
  }
}
