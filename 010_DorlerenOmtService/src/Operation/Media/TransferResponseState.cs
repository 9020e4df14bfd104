namespace Dorleren.Omt.Service.Operation.Media
{
  /// <summary>
  /// Successful is 0, so an unset state reads as success.
  /// </summary>
  public enum TransferResponseState
  {
    Successful,
    GenericFailure,
    StorageLimitFailure,
    Cancelled
  }
}
