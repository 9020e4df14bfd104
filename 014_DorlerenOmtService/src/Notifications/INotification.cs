/*
 * Read-only shape of one notification: type, level, title, message, unit id and link.
 */
namespace Dorleren.Omt.Service.Notifications
{
	public interface INotification
	{
		NotificationType Type { get; }
		NotificationLevel Level { get; }
		string Title { get; }
		string Message { get; }
		uint UnitId {get;}
		string LinkText { get; }
		string LinkUrl { get; }
	}
}
