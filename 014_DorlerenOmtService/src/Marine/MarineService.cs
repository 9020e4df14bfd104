/*
 * Exposes chart installs as a WCF service whose single shared instance serves concurrent calls.
 * StartChartInstall builds an operation from the injected factory and hands it to the operation
 * manager. The caller keeps only the returned token and uses it later to await the result, wait on
 * several operations, or cancel. Every operation reports status through the same Progress object,
 * which forwards it to the manager's OnOperationStatus.
 */
namespace Dorleren.Omt.Service.Marine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Operation;
    using Operation.Progress;

    /// <summary>
    /// Starts chart installs on the operation manager and hands on their results, as the DLC service does
    /// for its installs.
    /// </summary>
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    public class MarineService : IMarineService
    {
        private readonly IOperationManager m_operationManager;
        private readonly Func<ChartInstallRequest, IProgress<IOperationStatus>, ChartInstallOperation> m_operationFactory;
        private readonly Progress<IOperationStatus> m_progress;

        public MarineService(IOperationManager operationManager,
            Func<ChartInstallRequest, IProgress<IOperationStatus>, ChartInstallOperation> operationFactory)
        {
            m_operationManager = operationManager ?? throw new ArgumentNullException(nameof(operationManager));
            m_operationFactory = operationFactory ?? throw new ArgumentNullException(nameof(operationFactory));
            // Progress<T> runs the handler on the SynchronizationContext captured here, or on the
            // thread pool when there is none, so status reaches the manager asynchronously rather
            // than on the reporting thread.
            m_progress = new Progress<IOperationStatus>(m_operationManager.OnOperationStatus);
        }

        public StartOperationResponse StartChartInstall(ChartInstallRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            var operation = m_operationFactory(request, m_progress);
            // The operation is handed to the manager under its own token before that token goes
            // back to the caller, who needs it for every later call.
            m_operationManager.StartOperation(operation.Token, operation);
            return new StartOperationResponse(operation.Token);
        }

        public Task<ChartInstallResponse> GetChartInstallResponseAsync(OperationRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            return m_operationManager.GetTask<ChartInstallResponse>(request.Token);
        }

        public Task WhenCompleteAsync(OperationsRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // Null Tokens count as empty, and Task.WhenAll of nothing completes at once; otherwise
            // the task faults if any awaited operation faults.
            return Task.WhenAll((request.Tokens ?? Enumerable.Empty<OperationToken>()).Select(m_operationManager.GetTask));
        }

        public void CancelOperation(OperationsRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            m_operationManager.CancelOperation(request);
        }
    }
}
