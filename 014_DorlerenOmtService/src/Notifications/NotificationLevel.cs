/*
 * Notification severity, numbered from Info (zero, the default) up to Critical.
 */
namespace Dorleren.Omt.Service.Notifications
{
	public enum NotificationLevel
	{
		Info,
		Important,
		Critical
	}
}
