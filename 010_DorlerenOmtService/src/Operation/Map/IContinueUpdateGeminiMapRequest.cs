/*
 * Continuation request holding a volume and an operation token that callers can assign.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
  public interface IContinueUpdateGeminiMapRequest
  {
    string Volume { get; }
    OperationToken Token { get; set; }
  }
}
