using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Service.Operation.Progress
{
  // "content" in this interface refers to additional information
  // that is specific to the state of the transfers and not the
  // transfer progress reports.
  public interface IPhaseProgress : ITransferProgress
  {
    /// <summary>
    /// Phase ties each progress report to one step of the lifecycle.
    /// </summary>
    Phase Phase { get; }
    string ContentIdentifier { get; }
  }
}
