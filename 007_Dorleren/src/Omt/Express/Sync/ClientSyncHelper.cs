/*
 * Translates client device requests into sync service calls: starting a compound sync, listing
 * auto-syncable items, toggling auto-sync, and setting or clearing a blackout. Each public method
 * checks its input, builds a request object and returns the single injected sync service's task
 * without awaiting it. Requests built from a client device also carry an active tracker error
 * suppression flag computed from the device's settings.
 */
namespace Dorleren.Omt.Express.Sync
{
	using System;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Threading.Tasks;
	using Dorleren.Omt.Device.DataTypes;
	using Dorleren.Omt.Express.Models;
	using Dorleren.Omt.Service.Device;
	using Dorleren.Omt.Service.Operation.Sync;
	using Dorleren.Omt.Service.Shared.Locale;
	using Dorleren.Omt.Service.Shared.Sync;
	using Dorleren.Omt.Service.Sync;
	using Dorleren.Omt.Service.Update.ConnectIq;
	using Dorleren.Omt.Service.Update.Software;
	using Networking;

	public class ClientSyncHelper : IClientSyncHelper
	{
		private readonly ISyncService m_syncService;
		private readonly IAuthDataProvider _authProvider;

		/// <summary>
		/// Only the sync service is checked for null here; the auth provider is consulted only by
		/// EnableAutoSyncAsync.
		/// </summary>
		public ClientSyncHelper(ISyncService syncService, IAuthDataProvider authProvider)
		{
			m_syncService = syncService ?? throw new ArgumentNullException(nameof(syncService));
			_authProvider = authProvider;
		}

		public Task<ReadOnlyCollection<Service.Operation.OperationToken>> StartSyncAsync(ClientSyncRequest request)
		{
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			if (request.Device == null)
			{
				throw new ArgumentException("request.Device can not be null");
			}

			// ToList builds new lists, so later changes to the caller's sequences don't reach the
			// request; a null sequence stays null rather than becoming an empty list.
			var syncRequest = new CompoundSyncRequest
			{
				Device = request.Device.Device,
				IsAutomatic = request.IsAutomatic,
				IqItems = request.IqItems?.ToList(),
				Software = request.Software?.ToList(),
				DirectDownloads = request.DirectSyncs?.ToList(),
				SuppressActiveTrackerError = ShouldSuppressActiveTrackerError(request.Device)
			};

			return m_syncService.StartSyncAsync(syncRequest);
		}

		public Task<GetSyncablesResponse> GetAutoSyncablesAsync(IClientDevice device)
		{
			if (device == null)
			{
				throw new ArgumentNullException(nameof(device));
			}

			return m_syncService.GetAutoSyncablesAsync(device.Device, LocaleHelper.GetDorlerenLocale());
		}

		public Task EnableAutoSyncAsync(IClientDevice device)
		{
			if (device == null)
			{
				throw new ArgumentNullException(nameof(device));
			}

			// If the provider doesn't have auth keys for the device, auto-sync won't do anything on the service.
			// If the device supports One-Time Setup, the setup flow will handle this later.
			if (!_authProvider.HasConnectAuth(new UnitId(device.UnitId)) || device.Capabilities.SupportsOneTimeSetup)
			{
				// The returned task is already complete, so a caller awaiting it sees success even
				// though the service is never called.
				return Task.FromResult(true);
			}

			// Turn on the device's autosync, which then allows us to just use the service's autosync when it gets plugged in
			return m_syncService.SetAutoSyncAsync(new SyncDeviceRequest
			{
				Device = device.Device,
				ShouldAutoSync = true,
				Locale = LocaleHelper.GetDorlerenLocale(),
				SuppressActiveTrackerError = ShouldSuppressActiveTrackerError(device)
			});
		}

		public Task DisableAutoSyncAsync(IDetailedDevice device)
		{
			if (device == null)
			{
				throw new ArgumentNullException(nameof(device));
			}

			// Only the device and the off flag are sent; unlike enabling, no locale or suppression
			// flag is set.
			return m_syncService.SetAutoSyncAsync(new SyncDeviceRequest
			{
				Device = device,
				ShouldAutoSync = false
			});
		}

		/// <summary>
		/// Omitting timeout passes TimeSpan.Zero as the blackout duration.
		/// </summary>
		public void BlackoutDevice(IDevice device, TimeSpan timeout = default)
		{
			m_syncService.Blackout(new SyncBlackoutRequest
			{
				Device = device,
				ShouldBlackout = true,
				BlackoutDuration = timeout
			});
		}

		public void ClearBlackout(IDevice device)
		{
			m_syncService.Blackout(new SyncBlackoutRequest
			{
				Device = device,
				ShouldBlackout = false
			});
		}

		private static bool ShouldSuppressActiveTrackerError(IClientDevice device)
		{
			// Both settings must be true; for example, a hybrid device that hasn't seen the prompt
			// yet gets false.
			return device.Settings.IsHybridDevice && device.Settings.HasSeenActivityTrackerPrompt;
		}
	}
}
