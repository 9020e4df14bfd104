/*
 * Typed operation whose StartAsync returns TResult and hides the untyped IOperation.StartAsync.
 */
namespace Dorleren.Omt.Service.Operation
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;

	public interface IOperation<TResult> : IOperation, IDisposable
	{
		Task<TResult> StartAsync(CancellationToken token);
	}
}
