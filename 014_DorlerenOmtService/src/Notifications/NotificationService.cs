/*
 * Fetches notifications for a set of devices from the OMT application service and turns each
 * returned message into a Notification. Any failure is logged, and an empty list comes back
 * instead.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;

using NLog;


namespace Dorleren.Omt.Service.Notifications
{
	/// <summary>
	/// Default implementation of <see cref="INotificationService"/>.
	/// </summary>
	[System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
	public class NotificationService : INotificationService
	{
		public NotificationService(Networking.Omt.IApplicationService applicationService)
		{
			_applicationService = applicationService;
		}

		public async Task<ImmutableList<INotification>> GetNotificationsAsync(NotificationRequest request)
		{
			try
			{
				_ = request.CacheLevel;
				// Only each device's UnitID is sent, wrapped in Networking.UnitId, with
				// ignoreMaxAge passed as false.
				var response = await _applicationService.GetNotificationsAsync(request.Devices.Select(i => new Networking.UnitId(i.UnitID)).ToArray(), ignoreMaxAge: false).ConfigureAwait(false);
				Logger.Info($"{response.Length} notification(s) received from OMT.");
				return response.Select(i => new Notification(i)).Cast<INotification>().ToImmutableList();
			}
			catch (Exception e)
			{
				Logger.Error(e, "Failed to get notifications");
				// Callers get the same empty list for a failed call as for a device set with no
				// notifications.
				return ImmutableList<INotification>.Empty;
			}
		}

		private readonly Networking.Omt.IApplicationService _applicationService;
		private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
	}
}
