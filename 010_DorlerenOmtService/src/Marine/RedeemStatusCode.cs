/*
 * Three redemption outcomes; Success is zero and so the default value.
 */
namespace Dorleren.Omt.Service.Marine
{
  public enum RedeemStatusCode
  {
    Success,
    NotFree,
    AlreadyOwned
  }
}
