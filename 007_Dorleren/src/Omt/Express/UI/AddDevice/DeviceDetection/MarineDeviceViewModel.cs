/*
 * Lets the user add one detected marine device to an account. With no account supplied, the add
 * command stores the device on the shared PendingItem and opens the add-vessel page. With an
 * account, MarineUtils.AddDeviceAsync does the registration, and its status selects either a
 * failure modal with a contact link or a success banner. The registration task is exposed through
 * RegisterDeviceTask while IsProcessing brackets the command, and each registration attempt
 * finishes by navigating to that account's dashboard.
 */
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Utility;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public class MarineDeviceViewModel : GalaSoft.MvvmLight.ViewModelBase, IDetectedItemModel
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly INavigationService m_navigationService;

        private readonly INotificationManager m_notificationManager;

        private readonly MarineUtils m_marineUtils;

        private readonly PendingItem m_pendingItem;

        private readonly Owned<ItemsViewModel.Factory> m_itemsModalFactory;

        /// <summary>
        /// Taken from the constructor argument, which unlike the others may be null. Null selects
        /// the pending-item path in AddDeviceAsync.
        /// </summary>
        private IAccount m_activeAccount;

        private TaskAdapter m_registerDeviceTask;

        private bool m_isEnabled;

        private bool m_isProcessing;

        public Service.Device.DisplayDevice Device { get; }

        /// <summary>
        /// The constructor rejects a null device, so this yields the unit ID as text.
        /// </summary>
        public string Identifier => Device?.UnitId.ToString() ?? string.Empty;

        public bool IsEnabled
        {
            get => m_isEnabled;
            set => Set(() => IsEnabled, ref m_isEnabled, value);
        }

        public bool IsProcessing
        {
            get => m_isProcessing;
            private set => Set(() => IsProcessing, ref m_isProcessing, value);
        }

        public AsyncCommand AddCommand { get; }

        public TaskAdapter RegisterDeviceTask
        {
            get => m_registerDeviceTask;
            private set => Set(() => RegisterDeviceTask, ref m_registerDeviceTask, value);
        }

        public MarineDeviceViewModel(
            Service.Device.DisplayDevice device,
            IAccount account,
            INavigationService navigationService,
            INotificationManager notificationManager,
            MarineUtils marineUtils,
            PendingItem pendingItem,
            Owned<ItemsViewModel.Factory> itemsModalFactory)
        {
            // Only account may be null. Every other argument throws ArgumentNullException when
            // null.
            Device = device ?? throw new ArgumentNullException(nameof(device));
            m_activeAccount = account;
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_marineUtils = marineUtils ?? throw new ArgumentNullException(nameof(marineUtils));
            m_pendingItem = pendingItem ?? throw new ArgumentNullException(nameof(pendingItem));
            m_itemsModalFactory = itemsModalFactory ?? throw new ArgumentNullException(nameof(itemsModalFactory));

            IsEnabled = true;
            AddCommand = new AsyncCommand(AddDeviceAsync);
        }

        private async Task AddDeviceAsync(CancellationToken arg)
        {
            try
            {
                // Set first and cleared in finally, so the busy state resets even if the adapter's
                // completion faults.
                IsProcessing = true;

                if (m_activeAccount == null)
                {
                    // No account: the device waits on PendingItem for the add-vessel flow, and
                    // nothing is registered.
                    m_pendingItem.DisplayDevice = Device;
                    m_navigationService.Navigate<AddVessel.AddVesselViewModel>(null);
                }
                else
                {
                    // Starts registration now and wraps it with
                    // UiConstants.MiniumExecutionTimeLong. The command stays busy until the
                    // adapter's Completion finishes.
                    RegisterDeviceTask = new TaskAdapter(RegisterDeviceToAccountAsync(Device), UiConstants.MiniumExecutionTimeLong);
                    await RegisterDeviceTask.Completion;
                }
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task RegisterDeviceToAccountAsync(Service.Device.DisplayDevice device)
        {
            try
            {
                // The account is non-null here, because this method runs only from the account
                // branch of AddDeviceAsync.
                MarineUtils.AddDeviceStatus addDeviceStatus = await m_marineUtils.AddDeviceAsync(device, m_activeAccount);

                // NotRegistered and Unknown are the failure statuses. Every other status counts as
                // success and gets the banner.
                if (addDeviceStatus == MarineUtils.AddDeviceStatus.NotRegistered || addDeviceStatus == MarineUtils.AddDeviceStatus.Unknown)
                {
                    var devices = new[] { device };
                    const string supportUrl = "https://www.vendor.example/support";
                    // Link labelled with the ContactUs resource, passed to the modal as its last
                    // argument.
                    var supportLink = new Hyperlink(Resources.ContactUs, new Uri(supportUrl));
                    // NotRegistered shows the registration-failed description, while Unknown
                    // points the user to customer care.
                    var content = addDeviceStatus == MarineUtils.AddDeviceStatus.NotRegistered
                        ? Resources.MarineDashboardRegistrationFailedDescription
                        : Resources.ContactCustomerCareForMoreInfo;

                    var itemsViewModel = m_itemsModalFactory.Value(devices, Resources.UnableToRegister, content, supportLink);

                    m_navigationService.ShowModal(itemsViewModel, true);
                }
                else
                {
                    // The success banner formats the device model, not the unit ID, into
                    // DeviceIsNowRegistered.
                    var notification = NotificationBanner.CreateNotification(
                                                NotificationType.WorkStatus,
                                                NotificationDisplayType.Success,
                                                string.Format(Resources.DeviceIsNowRegistered, device.DeviceModel),
                                                MarineUtils.GetMarineSetupTag(m_activeAccount.CustomerGuid)
                                            );
                    m_notificationManager.AddNotification(notification);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from AddDeviceAsync, or from building the modal or banner, end here
                // with a warning log and the device error banner.
                Logger.Warn(ex, "Adding device failed");
                var notification = NotificationBanner.CreateNotification(
                                                        NotificationType.WorkStatus,
                                                        NotificationDisplayType.Error,
                                                        Resources.RegisterDeviceError,
                                                        MarineUtils.GetMarineSetupTag(m_activeAccount.CustomerGuid)
                                                    );
                m_notificationManager.AddNotification(notification);
            }
            finally
            {
                // Runs on every outcome, so the dashboard opens even right after the failure modal
                // is shown.
                m_navigationService.NavigateToDashboard(m_activeAccount);
            }
        }
    }
}
