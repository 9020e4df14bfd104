/*
 * A single IsComplete flag that a result exposes to report completion.
 */
namespace Dorleren.Omt.Service.Operation
{
  public interface IContinuableResult
  {
    bool IsComplete { get; }
  }
}
