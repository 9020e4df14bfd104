/*
 * Subscription error categories; Generic is zero, the default for unset values.
 */
namespace Dorleren.Omt.Service.Subscription
{
	public enum ErrorType
	{
		Generic,
		Unauthorized,
		ActivityTracker,
		PartialUpload,
		CustomServer,
		ComputerTime,
		NotEnoughSpace,
		PartialDownload,
		TrueUp,
		ConsentUnknown
	}
}
