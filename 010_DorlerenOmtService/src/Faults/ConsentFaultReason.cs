namespace Dorleren.Omt.Service.Faults
{
  /// <summary>
  /// Indicates which consent operation failed
  /// </summary>
  public enum ConsentFaultReason
  {
    /// <summary>
    /// The consent given to the server was not as expected
    /// </summary>
    Unknown,

    /// <summary>
    /// The consent was revoked on the server
    /// </summary>
    Revoked
  }
}
