namespace Dorleren.Omt.Service.Notifications
{
	using System.Collections.Immutable;
	using System.Threading.Tasks;
	using System.ServiceModel;

	/// <summary>
	/// Service which gets OMT and device notifications
	/// </summary>
	[ServiceContract(SessionMode = SessionMode.Required)]
	public interface INotificationService
	{
		/// <summary>
		/// Returns all notification data for the specified request
		/// </summary>
		[OperationContract]
		Task<ImmutableList<INotification>> GetNotificationsAsync(NotificationRequest request);
	}
}
