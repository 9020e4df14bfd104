namespace Dorleren.Omt.Service.Operation
{
	using System.Threading.Tasks;

	/// <summary>
	/// Read-only view whose members have the same signatures as their counterparts in
	/// IOperationManager.
	/// </summary>
	public interface IOperationMonitor
	{
		/// <summary>
		///     Get the status of the operation queue - this is a high level summary count
		///     of what proportion of the queued and active operations are in each phase of
		///     being queued, active, complete and desired.  Operations that are queued or active
		///     but not desired are counted in the other category.
		/// </summary>
		/// <returns> Status of the operation queue. </returns>
		GetOperationQueueStatusResponse GetOperationQueueStatus();

		/// <summary>
		///     Gets the task associated with the operation.
		/// </summary>
		/// <returns> The task. </returns>
		Task GetTask(OperationToken token);
	}
}
