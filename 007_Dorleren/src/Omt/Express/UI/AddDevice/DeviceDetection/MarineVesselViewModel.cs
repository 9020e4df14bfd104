/*
 * Represents a detected marine vessel together with the other network devices and chart contents
 * found with it. At construction it groups the network devices plus this vessel into display
 * groups, which the products command shows in a modal along with the charts. With no active
 * account, the add command stores the device as pending and opens the add-vessel screen. Otherwise
 * it registers the vessel through MarineUtils inside a TaskAdapter with a minimum execution time.
 * The registration result is split into registered and unregistered devices and charts, which lead
 * to a success banner and a failure modal, and the user ends on the dashboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.Features.OwnedInstances;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.AddVessel;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Utility;
using Networking.Omt.Dto.MarineChartService;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public class MarineVesselViewModel : ViewModelBase, IDetectedItemModel
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Other devices found on the network; registration results are matched against this list,
        /// and the vessel itself is added separately wherever it must appear.
        /// </summary>
        private readonly List<DisplayDevice> m_networkDevices;
        private readonly List<GmaContent> m_networkContents;
        /// <summary>
        /// Built once at construction from the network devices plus the vessel; only the products
        /// modal reads it.
        /// </summary>
        private readonly List<DisplayDeviceGroupViewModel> m_deviceGroups;
        private readonly INavigationService m_navigationService;
        private readonly PendingItem m_pendingItem;
        private readonly MarineUtils m_marineUtils;
        /// <summary>
        /// Builds the item-list modals used for the products list, the registered list and the
        /// failed list.
        /// </summary>
        private readonly Owned<ItemsViewModel.Factory> m_itemsModalFactory;
        private readonly INotificationManager m_notificationManager;
        private readonly ImageManager m_imageManager;
        /// <summary>
        /// A null account sends the add command to the add-vessel screen instead of registering.
        /// </summary>
        private IAccount m_activeAccount;
        private TaskAdapter? m_registerTask;
        private bool m_isEnabled;
        private bool m_isProcessing;
        public string Identifier => Device?.UnitID.ToString() ?? string.Empty;
        public bool IsEnabled { get => m_isEnabled; set => Set(() => IsEnabled, ref m_isEnabled, value); }
        public bool IsProcessing { get => m_isProcessing; private set => Set(() => IsProcessing, ref m_isProcessing, value); }
        public IDetailedDevice Device { get; }
        public RelayCommand ViewProductsCommand { get; }
        public AsyncCommand AddCommand { get; }
        public TaskAdapter? RegisterTask { get => m_registerTask; private set => Set(() => RegisterTask, ref m_registerTask, value); }

        public MarineVesselViewModel(
            IDetailedDevice device,
            IAccount account,
            INavigationService navigationService,
            List<DisplayDevice> networkDevices,
            List<GmaContent> networkContents,
            PendingItem pendingItem,
            MarineUtils marineUtils,
            Owned<ItemsViewModel.Factory> itemsModalFactory,
            INotificationManager notificationManager,
            ImageManager imageManager)
        {
            Device = device ?? throw new ArgumentNullException(nameof(device));
            m_activeAccount = account;
            m_networkDevices = networkDevices ?? throw new ArgumentNullException(nameof(networkDevices));
            // The vessel is appended after the network devices so the product groups include it;
            // ToList on the next line builds the groups once.
            var localMarineDevices = networkDevices.Concat(new[] { device.AsDisplayDevice() });
            m_deviceGroups = DisplayDeviceGroupViewModel.CreateModelsFromDevices(localMarineDevices, imageManager).ToList();
            m_networkContents = networkContents ?? throw new ArgumentNullException(nameof(networkContents));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_pendingItem = pendingItem ?? throw new ArgumentNullException(nameof(pendingItem));
            m_marineUtils = marineUtils ?? throw new ArgumentNullException(nameof(marineUtils));
            m_itemsModalFactory = itemsModalFactory ?? throw new ArgumentNullException(nameof(itemsModalFactory));
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_imageManager = imageManager ?? throw new ArgumentNullException(nameof(imageManager));
            IsEnabled = true;
            ViewProductsCommand = new RelayCommand(ViewProducts);
            AddCommand = new AsyncCommand(AddVesselAsync);
        }

        private void ViewProducts()
        {
            // Device groups come first, then chart contents, in one object list; no hyperlink is
            // passed.
            var itemsViewModel = m_itemsModalFactory.Value.Invoke(m_deviceGroups.Concat<object>(m_networkContents), Resources.ProductsFound, Resources.HeresWhatWeFound, null);
            m_navigationService.ShowModal(itemsViewModel);
        }

        private async Task AddVesselAsync(CancellationToken arg)
        {
            try
            {
                IsProcessing = true;
                // Both branches use the same client device, built with default settings.
                var device = new ClientDevice(Device, default(DeviceSettings));
                if (m_activeAccount == null)
                {
                    // With no account to register against, the device is kept in the pending item
                    // before the add-vessel screen opens.
                    m_pendingItem.Device = device;
                    m_navigationService.Navigate<AddVesselViewModel>();
                }
                else
                {
                    // Set raises a property change, so a bound view sees the new TaskAdapter
                    // before it is awaited.
                    RegisterTask = new TaskAdapter(RegisterVesselToAccountAsync(device), UiConstants.MiniumExecutionTimeLong);
                    await RegisterTask.Completion;
                }
            }
            finally
            {
                // Processing is cleared even if registration or navigation throws.
                IsProcessing = false;
            }
        }

        private async Task RegisterVesselToAccountAsync(IClientDevice device)
        {
            // Response stays null if the call throws or returns null, and account keeps the active
            // one unless the response supplies another.
            AddVesselResponse? response = null;
            IAccount account = m_activeAccount;
            try
            {
                response = await m_marineUtils.AddVesselAsync(device, account);
                account = response?.Account ?? account;
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Adding vessel failed");
            }

            // A thrown call and a null result both end here: dashboard, then an error banner
            // tagged with this customer's marine setup.
            if (response == null)
            {
                m_navigationService.NavigateToDashboard(account);
                var errorNotification = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error, Resources.RegisterDeviceError, MarineUtils.GetMarineSetupTag(account.CustomerGuid));
                m_notificationManager.AddNotification(errorNotification);
                return;
            }

            List<object> registeredContents = new List<object>();
            // Returned unit IDs are matched against network devices by casting UnitId to uint, and
            // the vessel is checked on its own. Example: IDs {5, 9}, network devices 5 and 7,
            // vessel 9 gives groups for device 5 and the vessel.
            if (response.RegisteredDevices.Any())
            {
                var registeredDevices = m_networkDevices.Where(x => response.RegisteredDevices.Contains((uint)x.UnitId)).ToList();
                if (response.RegisteredDevices.Contains(device.UnitId))
                {
                    registeredDevices.Add(device.Device.AsDisplayDevice());
                }

                registeredContents.AddRange(DisplayDeviceGroupViewModel.CreateModelsFromDevices(registeredDevices, m_imageManager));
            }

            if (response.RegisteredCharts.Any())
            {
                // Charts are matched by their Gma string against the returned chart list.
                var registeredCharts = m_networkContents.Where(x => response.RegisteredCharts.Contains(x.Gma));
                registeredContents.AddRange(registeredCharts);
            }

            // A success banner is posted only if something registered; its link opens the
            // registered-items modal built here.
            if (registeredContents.Any())
            {
                var registeredItemsModal = m_itemsModalFactory.Value.Invoke(registeredContents, Resources.ProductsRegistered, null, null);
                var registeredLink = new NotificationLink(Resources.ProductsRegistered, () => m_navigationService.ShowModal(registeredItemsModal));
                var registrationCompleteNotification = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Success, Resources.RegistrationComplete, MarineUtils.GetMarineSetupTag(account.CustomerGuid), registeredLink);
                m_notificationManager.AddNotification(registrationCompleteNotification);
            }

            var unRegisteredContents = new List<object>();
            // Failed items are resolved the same way as registered ones, including the separate
            // check for the vessel.
            if (response.UnregisteredDevices.Any())
            {
                var unRegisteredDevices = m_networkDevices.Where(x => response.UnregisteredDevices.Contains((uint)x.UnitId)).ToList();
                if (response.UnregisteredDevices.Contains(device.UnitId))
                {
                    unRegisteredDevices.Add(device.Device.AsDisplayDevice());
                }

                unRegisteredContents.AddRange(DisplayDeviceGroupViewModel.CreateModelsFromDevices(unRegisteredDevices, m_imageManager));
            }

            if (response.UnregisteredCharts.Any())
            {
                var unRegisteredCharts = m_networkContents.Where(x => response.UnregisteredCharts.Contains(x.Gma));
                unRegisteredContents.AddRange(unRegisteredCharts);
            }

            // Failures open a modal with a contact hyperlink at once, while successes wait behind
            // the banner link.
            if (unRegisteredContents.Any())
            {
                var errorHyperlink = new Hyperlink(Resources.ContactUs, new Uri("https://www.vendor.example/support"));
                var unregisteredItemsModal = m_itemsModalFactory.Value.Invoke(unRegisteredContents, Resources.MarineRegistrationFailedHeader, Resources.ContactCustomerCareForMoreInfo, errorHyperlink);
                m_navigationService.ShowModal(unregisteredItemsModal);
            }

            // Called after any failure modal is shown, using the account from the response when
            // one was returned.
            m_navigationService.NavigateToDashboard(account);
        }
    }
}
