/*
 * Source of a notification; Unit is zero and so the default.
 */
namespace Dorleren.Omt.Service.Notifications
{
	public enum NotificationType
	{
		Unit,
		Application,
		Server,
		MapRelease
	}
}
