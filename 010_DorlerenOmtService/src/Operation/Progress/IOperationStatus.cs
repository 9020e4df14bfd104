/*
 * Read-only operation snapshot: token, type, log key, display name, phase, per-phase progress, and
 * cancel, preparation and automatic flags.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Operation.Progress
{
  public interface IOperationStatus
  {
    OperationToken Token { get; }
    OperationType Type { get; }
    string LogKey { get; }
    string DisplayName { get; }
    Phase Phase { get; }
    IEnumerable<IPhaseProgress> PhaseProgresses { get; }
    bool CanBeCanceled { get; }
    bool PreparationComplete { get; }
    bool IsAutomatic { get; }
  }
}
