namespace Dorleren.Omt.Service.Operation
{
	/// <summary>
	/// Every continuable operation's result must implement this, through the TResult constraint.
	/// </summary>
	public interface IContinuableResult
	{
		/// <summary>
		///     Gets a value indicating whether this IContinuableResult is complete.
		/// </summary>
		/// <value> true if this IContinuableResult is complete, false if not. </value>
		bool IsComplete { get; }
	}
}
