/*
 * Exposes the operation queue status and per-operation tasks by forwarding both calls to an
 * injected IOperationManager, keeping no state of its own.
 */
using System;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Operation
{
    public class OperationMonitor : IOperationMonitor
    {
        private readonly IOperationManager m_opManager;

        public OperationMonitor(IOperationManager operationManager)
        {
            // Rejecting null here means neither forwarding method can dereference a missing
            // manager.
            if (operationManager == null)
            {
                throw new ArgumentNullException(nameof(operationManager));
            }

            m_opManager = operationManager;
        }

        public GetOperationQueueStatusResponse GetOperationQueueStatus()
        {
            return m_opManager.GetOperationQueueStatus();
        }

        public Task GetTask(OperationToken token)
        {
            // With OperationManager, an unknown or acknowledged token throws
            // InvalidOperationException.
            return m_opManager.GetTask(token);
        }
    }
}
