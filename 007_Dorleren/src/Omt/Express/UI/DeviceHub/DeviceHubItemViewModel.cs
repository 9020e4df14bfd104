/*
 * Backs one device tile in the device hub: it shows the device's name, graphic and connection
 * state, and offers commands to open the device, rename it or remove it. The connection state
 * comes from one of two sources. Stick devices use an initial asynchronous query to the device
 * service, then stick-status messages. Other devices use the device's own state at construction,
 * then attach and detach messages that name its UnitId. Subscriptions made in the constructor are
 * released in Dispose, which also disposes the badge view model.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Consent;
using Dorleren.Omt.Service.Device;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Networking;
using Networking.Connect.Dto.UserProfileService;
using Networking.Omt.Dto.UnitService;
using NLog;
using Services;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public class DeviceHubItemViewModel : ViewModelBase, IHubItem, IDisposable
    {
        public DeviceHubItemBadgeViewModel DeviceHubItemBadgeViewModel { get; }

        /// <summary>
        /// Picks one of four resource strings, first by device kind (stick or USB) and then by the
        /// matching connected flag.
        /// </summary>
        public string ConnectionStatusToolTip
        {
            get
            {
                if (!Device.IsAnt())
                {
                    return IsConnected
                        ? Properties.Resources.UsbConnected
                        : Properties.Resources.UsbDisconnected;
                }

                return IsAntConnected
                    ? Properties.Resources.AntStickConnected
                    : Properties.Resources.AntStickDisconnected;
            }
        }

        public IClientDevice Device { get; }

        public string ItemId => Device.UnitId.ToString();

        /// <summary>
        /// A nickname that is null, empty or only whitespace (for example "  ") falls back to the
        /// model name.
        /// </summary>
        public string DisplayName
            => string.IsNullOrWhiteSpace(Device.FriendlyName) ? Device.Model : Device.FriendlyName;

        public string GraphicPath => Device.GraphicPath;

        private bool IsAntConnected
        {
            get => m_isAntConnected;
            // Both IsConnected and ConnectionStatusToolTip are derived from this flag, so both are
            // re-raised on a real change; setting the same value raises nothing.
            set
            {
                if (m_isAntConnected == value)
                {
                    return;
                }

                m_isAntConnected = value;
                RaisePropertyChanged(() => IsConnected);
                RaisePropertyChanged(() => ConnectionStatusToolTip);
            }
        }

        /// <summary>
        /// For stick devices this reads the cached stick flag, which is false until the first
        /// status query completes; for the others, the USB state that the device service last
        /// reported for the unit.
        /// </summary>
        public bool IsConnected => Device.IsAnt() ? IsAntConnected : m_isUsbConnected;

        public MarketSegment MarketSegment => Device.Capabilities.MarketSegment;

        public IAsyncCommand ItemSelectedCommand { get; }

        public ICommand EditNicknameCommand { get; }
        public ICommand RemoveDeviceCommand { get; }

        /// <summary>
        /// Factories take the tile's device so each dialog acts on this unit.
        /// </summary>
        private readonly Func<IClientDevice, EditNicknameViewModel> m_editNicknameViewModelFactory;
        private readonly Func<IClientDevice, DeviceDashboard.DeviceManagement.Utilities.RemoveDeviceViewModel> m_removeDeviceViewModelFactory;
        private readonly Func<IClientDevice, Consent.Revoke.RevokeConsentPrimaryViewModel> m_revokeConsentPrimaryViewModelFactory;
        private readonly INavigationService m_navigationService;
        private readonly IConsentService m_consentService;
        private readonly IDeviceService m_deviceService;
        private readonly ISubscriptionService _subscriptionService;
        private readonly ConnectAccount _connectAccount;
        private readonly Service.Subscription.ISubService m_subService;
        private bool m_isAntConnected;
        private bool m_isUsbConnected;
        
        public DeviceHubItemViewModel(
            IClientDevice clientDevice,
            INavigationService navigationService,
            IDeviceService deviceService,
            ISubscriptionService subscriptionService,
            IConsentService consentService,
            Optional<ConnectAccount> connectAccount,
            Func<IClientDevice, DeviceDashboard.DeviceManagement.Utilities.RemoveDeviceViewModel>
                removeDeviceViewModelFactory,
            Func<IClientDevice, EditNicknameViewModel> editNicknameViewModelFactory,
            Func<IClientDevice, Consent.Revoke.RevokeConsentPrimaryViewModel> revokeConsentPrimaryViewModelFactory,
            Func<IClientDevice, DeviceHubItemBadgeViewModel> badgeViewModelFactory,
            Service.Subscription.ISubService subService)
        {
            Device = clientDevice ?? throw new ArgumentNullException(nameof(clientDevice));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_consentService = consentService ?? throw new ArgumentNullException(nameof(consentService));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            _subscriptionService = subscriptionService;
            m_removeDeviceViewModelFactory =
                removeDeviceViewModelFactory ?? throw new ArgumentNullException(nameof(removeDeviceViewModelFactory));
            m_editNicknameViewModelFactory =
                editNicknameViewModelFactory ?? throw new ArgumentNullException(nameof(editNicknameViewModelFactory));
            m_revokeConsentPrimaryViewModelFactory = revokeConsentPrimaryViewModelFactory ?? throw new ArgumentNullException(nameof(revokeConsentPrimaryViewModelFactory));
            
            // The badge factory is invoked here, with the already-validated device, before the
            // other dependencies are wired.
            DeviceHubItemBadgeViewModel = badgeViewModelFactory(Device) ??
                                          throw new ArgumentNullException(nameof(badgeViewModelFactory));
            // A null account here turns off the consent check in DeviceSelectedAsync, so selection
            // goes straight to the dashboard.
            _connectAccount = connectAccount.Value;
            ItemSelectedCommand = new AsyncCommand(DeviceSelectedAsync);
            EditNicknameCommand = new RelayCommand(EditNickname);
            RemoveDeviceCommand = new RelayCommand(RemoveDevice);
            // The status query runs without being awaited; until it finishes, IsAntConnected keeps
            // its default of false.
            _ = new TaskAdapter(GetAntStickStatusAsync());
            _subscriptionService.Subscribe<DeviceManagement.Messages.AntStickStatusChangedMessage>(OnAntStickStatusChangedMessage);
            // The device is a snapshot of when it was read: its USB state follows the device service's attach and detach.
            m_isUsbConnected = Device.IsConnected();
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            m_subService.Subscribe<Service.Subscription.DeviceConnectionChangedMessage>(OnDeviceConnectionChangedMessage);
        }
        /// <summary>
        /// Undoes both message subscriptions made in the constructor, so the disposed tile no
        /// longer raises property changes.
        /// </summary>
        public void Dispose()
        {
            _subscriptionService.Unsubscribe<DeviceManagement.Messages.AntStickStatusChangedMessage>(OnAntStickStatusChangedMessage);
            m_subService.Unsubscribe<Service.Subscription.DeviceConnectionChangedMessage>(OnDeviceConnectionChangedMessage);
            DeviceHubItemBadgeViewModel.Dispose();
        }

        /// <summary>
        /// Every status other than Connected counts as disconnected. The query is made for
        /// non-stick devices too, but for them IsConnected ignores the result.
        /// </summary>
        private async Task GetAntStickStatusAsync()
        {
            var antStickStatus = await m_deviceService.GetAntStickStatusAsync();
            IsAntConnected = antStickStatus == DeviceManagement.Ant.AntStickStatus.Connected;
        }

        /// <summary>
        /// Bound to ItemSelectedCommand. It gates dashboard navigation on upload consent only when
        /// the device supports Connect and an account is present.
        /// </summary>
        private async Task DeviceSelectedAsync(CancellationToken token)
        {
            Logger.Info("Device Selected " + DisplayName);

            if (Device.Capabilities.SupportsConnect && _connectAccount != null)
            {
                // allow revoke action on all capable device
                var state = await m_consentService.GetConsentAsync(ConsentType.ConnectUpload,
                                                                   false)
                                                  .ConfigureAwait(true);

                // A missing consent value counts as Unknown and lets navigation proceed. Only a
                // Revoked state shows the revoke dialog. If ShowModal returns false, the method
                // stops here; if it returns true, it falls through to the dashboard.
                if (state.GetValueOrDefault(ConsentState.Unknown) == ConsentState.Revoked &&
                    !m_navigationService.ShowModal(m_revokeConsentPrimaryViewModelFactory(Device),
                                                     true,
                                                   ModalType.Generic))
                {
                    return;       
                }
            }

            m_navigationService.NavigateToDashboard(Device, null);
        }

        /// <summary>
        /// Opens the nickname dialog modally for this device; the result of ShowModal is not used.
        /// </summary>
        private void EditNickname()
        {
            m_navigationService.ShowModal(m_editNicknameViewModelFactory(Device),
                                        true,
                                        ModalType.Generic);
        }

        private void RemoveDevice()
        {
            m_navigationService.ShowModal(m_removeDeviceViewModelFactory(Device),
                                        true,
                                        ModalType.Generic);
        }

        /// <summary>
        /// Messages can arrive at any time after construction, and they override the result of the
        /// initial query.
        /// </summary>
        private void OnAntStickStatusChangedMessage(DeviceManagement.Messages.AntStickStatusChangedMessage message)
        {
            IsAntConnected = message.AntStickStatus == DeviceManagement.Ant.AntStickStatus.Connected;
        }

        /// <summary>
        /// Attached is checked before Detached, so a message that lists this unit in both marks it
        /// connected. A message that names neither list's match for this UnitId returns without
        /// raising any notification.
        /// </summary>
        private void OnDeviceConnectionChangedMessage(Service.Subscription.DeviceConnectionChangedMessage message)
        {
            if (message.Attached.Any(x => x.UnitID == Device.UnitId))
            {
                m_isUsbConnected = true;
            }
            else if (message.Detached.Any(x => x.UnitID == Device.UnitId))
            {
                m_isUsbConnected = false;
            }
            else
            {
                return;
            }

            RaisePropertyChanged(() => IsConnected);
            RaisePropertyChanged(() => ConnectionStatusToolTip);
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
