/*
 * Session-bound WCF contract for chart installs. It starts an install, returns the install result
 * separately and asynchronously, and lets callers await or cancel operations by request.
 */
namespace Dorleren.Omt.Service.Marine
{
    using System.Threading.Tasks;
    using System.ServiceModel;
    using Operation;

    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IMarineService
    {
        [OperationContract]
        StartOperationResponse StartChartInstall(ChartInstallRequest request);
        [OperationContract]
        Task<ChartInstallResponse> GetChartInstallResponseAsync(OperationRequest request);

        /// <summary>
        /// Takes an OperationsRequest, the same request type that CancelOperation uses.
        /// </summary>
        [OperationContract]
        Task WhenCompleteAsync(OperationsRequest request);
        [OperationContract]
        void CancelOperation(OperationsRequest request);
    }
}
