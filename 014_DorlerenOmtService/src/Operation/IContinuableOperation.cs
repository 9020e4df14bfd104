/*
 * Operation that can be resumed with continuation data; each result reports whether it is
 * complete.
 */
namespace Dorleren.Omt.Service.Operation
{
	public interface IContinuableOperation<in TContinue, TResult> :
		IOperation<TResult>
		where TContinue : class
		where TResult : IContinuableResult
	{
		System.Threading.Tasks.Task<TResult> ContinueAsync(TContinue continueInfo);
	}
}
