/*
 * Outcome codes of a redeem attempt; Success is zero, the default.
 */
namespace Dorleren.Omt.Service.Marine
{
	public enum RedeemStatusCode
	{
		Success = 0,
		NotFree = 1,
		AlreadyOwned = 2,
	}
}
