using System.ServiceModel;
using System.Threading.Tasks;

using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Marine
{
  /// <summary>
  /// A chart install follows this order: start, then one WhenCompleteAsync, then
  /// GetChartInstallResponseAsync. The last two declare the same six faults. A fault added to one
  /// belongs on the other as well, or it will not arrive as a typed fault.
  /// </summary>
  [ServiceContract(SessionMode = SessionMode.Required)]
  public interface IMarineService
  {
    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    Task<ChartsResponse> GetChartsAsync(ChartsRequest request);

    /// <summary>
    /// Manifest and redeem calls can fail with CustomerAccountFault as well as ServiceFault.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(CustomerAccountFault))]
    [FaultContract(typeof(ServiceFault))]
    Task<ChartManifestResponse> GetChartManifestAsync(ChartManifestRequest request);

    [OperationContract]
    [FaultContract(typeof(CustomerAccountFault))]
    [FaultContract(typeof(ServiceFault))]
    Task<RedeemChartResponse> RedeemChartAsync(RedeemChartRequest request);

    // This method is designed to be followed by WhenCompleteAsync. It will return as soon as
    // the necessary resources are acquired and the operation may proceed.
    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    StartOperationResponse StartChartInstall(ChartInstallRequest request);

    // This method is designed to be followed by a single call to WhenCompleteAsync.
    // It must not be called until the response to that call is received.
    // The response will be complete, meaning that if there was an overwrite,
    // it has been confirmed for overwrite. If there was space confirmation
    // the space has been confirmed or cleared out.
    [OperationContract]
    [FaultContract(typeof(InvalidVolumeSizeFault))]
    [FaultContract(typeof(NotEnoughDiskSpaceFault))]
    [FaultContract(typeof(NotEnoughSpaceFault))]
    [FaultContract(typeof(OverwriteFault))]
    [FaultContract(typeof(ReadOnlyFault))]
    [FaultContract(typeof(ServiceFault))]
    Task<ChartInstallResponse> GetChartInstallResponseAsync(OperationRequest request);

    // Gets content for the dorleren map archive.  Can contain things like:
    //   - Custom appended content
    //   - Content distribution profile agreements
    //   - MetroGuide content.
    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    Task<GmaContentResponse> GetGmaContentAsync(GmaContentRequest request);

    // This method does not return until the designated operations are complete.
    // It is the callers responsibility to determine if the individual operations
    // had success.
    [OperationContract]
    [FaultContract(typeof(InvalidVolumeSizeFault))]
    [FaultContract(typeof(NotEnoughDiskSpaceFault))]
    [FaultContract(typeof(NotEnoughSpaceFault))]
    [FaultContract(typeof(OverwriteFault))]
    [FaultContract(typeof(ReadOnlyFault))]
    [FaultContract(typeof(ServiceFault))]
    Task WhenCompleteAsync(OperationsRequest request);

    /// <summary>
    /// Cancel takes the same OperationsRequest as WhenCompleteAsync and declares only ServiceFault.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    void CancelOperation(OperationsRequest request);

    /// <summary>
    /// Returns void rather than a Task, so the client waits until the cache clear finishes.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    void ClearChartsCache(ClearChartsRequest request);
  }
}
