/*
 * Minimal update description: its update key and a display name.
 */
namespace Dorleren.Omt.Service.Update
{
  public interface IUpdate
  {
    IUpdateKey UpdateKey { get; }
    string DisplayName { get; }
  }
}
