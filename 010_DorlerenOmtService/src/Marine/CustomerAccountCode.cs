/*
 * Account states; Normal is zero, the default, and the others name registration conditions.
 */
namespace Dorleren.Omt.Service.Marine
{
  public enum CustomerAccountCode
  {
    Normal,
    OverRegistrationLimit,
    OverRegistrationHistoryLimit,
    NoRegisteredDevices
  }
}
