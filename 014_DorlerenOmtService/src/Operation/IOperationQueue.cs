namespace Dorleren.Omt.Service.Operation
{
	using System.Collections.Generic;

	/// <summary>
	/// Operation queue.
	/// </summary>
	public interface IOperationQueue
	{
		/// <summary>
		///     Adds the operation to the end of the queue identifier by unitId.
		/// </summary>
		/// <param name="queueId">
		///     Identifier of the queue. This is typically a unit id for most operations, but
		///     there are queues for other types of queuing, such as SyncViaSoftwareOperations.
		/// </param>
		void Enqueue(uint queueId, IOperation operation);

		/// <summary>
		///     Gets the operation.
		/// </summary>
		/// <returns> The operation. </returns>
		IOperation GetOperation(OperationToken token);

		/// <summary>
		///     Gets the operations.
		/// </summary>
		/// <param name="queueId"> Identifier of the queue. </param>
		/// <returns> The operations. </returns>
		IEnumerable<IOperation> GetOperations(uint queueId);

		/// <summary>
		///     Gets the operations.
		/// </summary>
		/// <returns> The operations. </returns>
		IEnumerable<IOperation> GetOperations();
	}
}
