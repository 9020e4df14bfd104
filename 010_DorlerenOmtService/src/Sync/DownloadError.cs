namespace Dorleren.Omt.Service.Sync
{
  /// <summary>
  /// NotCompatible is 0 and TransferError is 1. Add new values after them.
  /// </summary>
  public enum DownloadError
  {
    // Do not remove. This value is the ordinal value stored on server for
    //      operation results.
    NotCompatible,

    // Do not remove. Same as above.
    TransferError
  }
}
