/*
 * Loads the customer's registered marine devices and exposes them as device categories for a
 * management tab. The constructor starts the first load at once and wraps it in a TaskAdapter.
 * RefreshCommand reruns the same load, first clearing earlier banners under the marine management
 * source key. LoadDevicesAsync asks the marine account service for devices using the account
 * country's locale, then turns each returned item into a category view model through the injected
 * factory. A refresh failure is logged, shown as an error banner and rethrown; the initial load
 * has no such handling.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Shared.Locale;
using GalaSoft.MvvmLight;
using Networking.Omt;
using Networking.Omt.Dto.MarineAccountService;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
	/// <summary>
	/// ViewModel which manages the different marine devices that the user has registered 
	/// with their Dorleren account.
	/// </summary>
	public class MarineDevicesTabViewModel : ViewModelBase, IManagementTab
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// The base path ends in '/', so Path.Combine appends the file name directly and the result
		/// stays a pack URI.
		/// </summary>
		private static readonly string TabIconPath = Path.Combine("pack://application:,,,/Resources/Graphics/", "Express_Tab_Icon_Device_Black.png");
		private static readonly string TabHighlightIconPath = Path.Combine("pack://application:,,,/Resources/Graphics/", "Express_Tab_Icon_Device_Highlight.png");
		private readonly INotificationManager m_notificationManager;
		private readonly IAccount m_account;
		private readonly ImageManager m_imageManager;
		private readonly IMarineAccountService _marineAccountService;
		private readonly DeviceCategoryViewModel.Factory _deviceCategoryVmFactory;
		/// <summary>
		/// Stays null until the first successful load, so bindings see no categories while
		/// LoadingTask is running.
		/// </summary>
		private IReadOnlyCollection<DeviceCategoryViewModel> m_categories;

		/// <inheritdoc />
		public event Action<IManagementTab> SelectionRequested;

		/// <inheritdoc />
		public string IconPath => TabIconPath;

		/// <inheritdoc />
		public string IconHighlightPath => TabHighlightIconPath;

		/// <inheritdoc />
		public string IconSelectedPath => TabHighlightIconPath;

		/// <inheritdoc />
		public ManageTabs TabType => ManageTabs.MarineDevices;

		/// <inheritdoc/>
		public string Title => Resources.Devices;

		/// <summary>
		/// list of all categories with their respective registered devices
		/// </summary>
		public IReadOnlyCollection<DeviceCategoryViewModel> Categories
		{
			get
			{
				return m_categories;
			}
			private set
			{
				// MvvmLight's Set raises PropertyChanged only when the new reference differs, and
				// each load always builds a new list, so every successful load notifies.
				Set(() => Categories, ref m_categories, value);
			}
		}

		/// <summary>
		/// Command used to refresh the list of registered devices
		/// </summary>
		public IAsyncCommand RefreshCommand { get; }

		/// <summary>
		/// Task for getting the devices on initial load.
		/// </summary>
		public TaskAdapter LoadingTask { get; }

		/// <summary>Initializes a new instance of the <see cref="MarineDevicesTabViewModel"/> class.</summary>
		public MarineDevicesTabViewModel(
			INotificationManager notificationManager,
			IAccount account,
			ImageManager imageManager,
			IMarineAccountService marineAccountService,
			DeviceCategoryViewModel.Factory deviceCategoryVmFactory)
		{
			m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
			m_account = account ?? throw new ArgumentNullException(nameof(account));
			m_imageManager = imageManager ?? throw new ArgumentNullException(nameof(imageManager));
			// These two dependencies are not null-checked, unlike the three above, yet the load
			// started below uses both immediately.
			_marineAccountService = marineAccountService;
			_deviceCategoryVmFactory = deviceCategoryVmFactory;

			RefreshCommand = new AsyncCommand(RefreshDevicesAsync);
			// The load is already running when the constructor returns; any failure is held in the
			// task that LoadingTask observes and is not shown as a banner.
			LoadingTask = new TaskAdapter(LoadDevicesAsync());
		}

		/// <inheritdoc />
		public void OnSelected()
		{
		}

		private async Task LoadDevicesAsync()
		{
			// The account's Country and Locale are dereferenced without checks, so a missing
			// country fails the load.
			var response = await _marineAccountService.GetRegisteredDevicesForCustomerAsync(m_account.Country.Locale.GetDorlerenLocale());
			// The whole collection is replaced with an immutable snapshot rather than updated in
			// place, so a refresh swaps every category view model at once.
			Categories = response.Select(i => _deviceCategoryVmFactory(i)).ToImmutableList();
		}

		private async Task RefreshDevicesAsync(System.Threading.CancellationToken token)
		{
			try
			{
				// Clearing comes before the load so an error banner left by an earlier failed
				// refresh disappears as the retry starts.
				m_notificationManager.ClearNotifications("Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement");
				await LoadDevicesAsync();
			}
			catch (Exception e)
			{
				Logger.Warn(e, "Could not get the registered marine devices");
				m_notificationManager.AddNotification(
					NotificationBanner.CreateNotification(
						NotificationType.WorkStatus,
						NotificationDisplayType.Error,
						Resources.ServerError,
						"Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement"));
				// Categories is assigned only after the await succeeds, so the previous list stays
				// visible; rethrowing lets the command see the failure.
				throw;
			}
		}
	}
}
