namespace Dorleren.Omt.Service.Notifications
{
	using System.Collections.Immutable;
	using System.Threading.Tasks;

	/// <summary>
	/// Service which gets OMT and device notifications
	/// </summary>
	public interface INotificationService
	{
		/// <summary>
		/// Returns all notification data for the specified request
		/// </summary>
		Task<ImmutableList<INotification>> GetNotificationsAsync(NotificationRequest request);
	}
}
