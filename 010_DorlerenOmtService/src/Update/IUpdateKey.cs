namespace Dorleren.Omt.Service.Update
{
  /// <summary>
  /// Key allowing association of updates with their content delivery information.
  /// </summary>
  /// <remarks>
  /// The KeyId should be unique within the the UpdateType, but there is not checking.
  /// IUpdateKey objects should be handled as opaque objects, but are required to be
  /// data contracts to allow transfer between services. 
  /// </remarks>
  public interface IUpdateKey
  {
    /// <summary>
    /// Id is unique only within an UpdateType, so match keys on both fields. Equal Ids of different
    /// types are different updates.
    /// </summary>
    string Id { get; }
    UpdateType UpdateType { get; }
  }
}
