/*
 * Central contract for operations keyed by unit id or token. It starts operations and runnables,
 * continues them, returns their tasks, cancels them, acknowledges them and reports their status.
 */
namespace Dorleren.Omt.Service.Operation
{
	using System.Threading.Tasks;
	using Operation.Progress;

	public interface IOperationManager
	{
		void StartOperation<TResult>(uint unitId, IOperation<TResult> operation);

		/// <summary>
		/// Starts a bare runnable under a token the caller supplies, not under a unit id.
		/// </summary>
		void StartOperation<T>(OperationToken token, IAsyncRunnable<T> runnable);

		void Continue<TContinue, TResult>(OperationToken token, TContinue info)
			where TContinue : class
			where TResult : IContinuableResult;

		Task GetTask(OperationToken token);

		Task<TResult> GetTask<TResult>(OperationToken token);

		Task GetCompletionTask(OperationToken token);

		/// <summary>
		/// Combines the unit's tasks for the listed operation types; params accepts any number of
		/// types.
		/// </summary>
		Task GetAggregateTask(uint unitId, params OperationType[] types);

		/// <summary>
		/// Same filter as GetAggregateTask, but for the tasks that finish when each operation
		/// releases its resource.
		/// </summary>
		Task GetAggregateTaskWhenReleased(uint unitId, params OperationType[] types);

		void CancelOperation(OperationsRequest request);
		void CancelAllOperations();

		void Acknowledge(AcknowledgeRequest request);
		GetOperationStatusesResponse GetOperationStatus(GetOperationStatusesRequest request);
		GetAllOperationStatusesResponse GetAllOperationStatuses();
		GetOperationQueueStatusResponse GetOperationQueueStatus();
		/// <summary>
		/// Receives status pushes for an operation.
		/// </summary>
		void OnOperationStatus(IOperationStatus status);
	}
}
