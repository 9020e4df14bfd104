namespace Dorleren.Omt.Service.Operation
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;
	using Dorleren.Omt.Device.DataTypes;

	/// <summary>
	/// Operations are disposable, so whoever holds one must dispose it.
	/// </summary>
	public interface IOperation : IDisposable
	{
		IDevice Device { get; }
		OperationToken Token { get; }
		bool IsCompleted { get; }

		/// <summary>
		///     Runs this operation asynchronously.
		/// </summary>
		/// <returns>
		///     A Task representing this operation in progress.
		/// </returns>
		Task StartAsync(CancellationToken token);

		/// <summary>
		///     Indicates that the operation is about to consume the operation resource, allowing
		///     the operation manager to enqueue or schedule another operation.
		/// </summary>
		void ResourceAcquired();

		/// <summary>
		///     Provides a task that can be awaited for when the consumption of the operation resource
		///     is complete.  This task must also be monitored by OperationManager since it is used internally
		///     to release the operation resource and complete the task returned by WhenComplete.
		/// </summary>
		/// <returns>
		///     A Task that is complete when the operation has completed consuming the resource.
		/// </returns>
		Task WhenReleasedAsync();

		/// <summary>
		/// The manager uses WhenReleasedAsync to complete this task, so the resource has been
		/// released by the time this completes.
		/// </summary>
		Task WhenCompleteAsync();
	}
}
