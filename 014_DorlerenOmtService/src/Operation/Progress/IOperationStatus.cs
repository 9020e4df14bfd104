namespace Dorleren.Omt.Service.Operation.Progress
{
	using System.Collections.Generic;

	/// <summary>
	/// Passed to IOperationManager.OnOperationStatus; PhaseProgresses may hold entries for phases
	/// other than the current Phase.
	/// </summary>
	public interface IOperationStatus
	{
		OperationToken Token { get; }
		OperationType Type { get; }
		string LogKey { get; }                   // Key used for analytics logging (for example)
		string DisplayName { get; }              // Name to present to human (eg. "Updating map")
		Phase Phase { get; }                     // Some operations will define one or more phases.
		IEnumerable<IPhaseProgress> PhaseProgresses { get; }

		bool CanBeCanceled { get; }              // Is it possible to cancel the operation?
		bool PreparationComplete { get; }        // Waiting on any prerequisite completion
		bool IsAutomatic { get; }                // Requested by the OS or by an application to do some automated task.
	}
}
