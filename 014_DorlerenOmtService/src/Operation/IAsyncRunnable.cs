/*
 * Asynchronous unit of work that produces a T and takes a cancellation token.
 */
namespace Dorleren.Omt.Service.Operation
{
	using System.Threading;
	using System.Threading.Tasks;

	public interface IAsyncRunnable<T>
	{
		Task<T> RunAsync(CancellationToken token);
	}
}
