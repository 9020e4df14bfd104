namespace Dorleren.Omt.Service.Marine
{
    using System.Threading.Tasks;
    using Operation;

    public interface IMarineService
    {
        /// <summary>
        /// Starting is synchronous; the install result is awaited separately through
        /// GetChartInstallResponseAsync.
        /// </summary>
        StartOperationResponse StartChartInstall(ChartInstallRequest request);
        Task<ChartInstallResponse> GetChartInstallResponseAsync(OperationRequest request);

        Task WhenCompleteAsync(OperationsRequest request);
        void CancelOperation(OperationsRequest request);
    }
}
