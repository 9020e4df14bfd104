/*
 * Drives a page that shows the Wi-Fi access points stored on a device and lets the user add, edit,
 * delete and restore them. It reads the device's wifi settings through the operation service,
 * turns them into AccessPointItem rows and writes changes back with SaveWifiFileAsync. Any change
 * to the device, wifi data, list or loading task leads to UpdateState, which picks one
 * ManageWifiState from connection, account, loading and list conditions. Each long-running step is
 * wrapped in a TaskAdapter assigned to WifiLoadingTask, and that task's completion runs
 * UpdateState again. OAuth data comes from the constructor, the read settings or a sign-in modal,
 * and is copied into the wifi data before saves.
 */
namespace Dorleren.Omt.Express.UI.Wifi
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using DeviceManagement.Ant;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using Dorleren.Omt.Express.Models;
    using Dorleren.Omt.Express.Repositories;
    using Dorleren.Omt.Express.UI.Adapters;
    using Dorleren.Omt.Express.UI.Navigation;
    using Dorleren.Omt.Express.UI.Notification;
    using Dorleren.Omt.Express.UI.Sso;
    using Dorleren.Omt.Express.UI.Util;
    using Dorleren.Omt.Service.Device;
    using Dorleren.Omt.Service.Operation;
    using Networking.Connect.Dto.UserProfileService;
    using NLog;

    /// <summary>
    /// Manages Device Wifi Settings.
    /// </summary>
    public class ManageWifiViewModel : ViewModelBase, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keep-alive window that ConfigurePing passes for wifi scales; other devices get
        /// TimeSpan.Zero instead.
        /// </summary>
        private static readonly TimeSpan IndexPingTimeout = TimeSpan.FromMinutes(30);

        private readonly IOperationService m_operationService;
        private readonly INavigationService m_navigationService;
        private readonly IDeviceRepository m_deviceRepo;
        private readonly IDeviceService m_deviceService;
        private readonly INotificationManager m_notificationManager;
        /// <summary>
        /// Tag put on error banners raised by OnCommunicationFailure; when none is passed it is the
        /// device's unit id, formatted with the invariant culture.
        /// </summary>
        private readonly string m_notificationTag;
        /// <summary>
        /// Used only by ConfigurePing, to switch ANT keep-alive on and off.
        /// </summary>
        private readonly IAntDeviceService _antDeviceService;
        private readonly Func<SsoConfig, ConnectSsoWidgetViewModel> m_ssoWidgetFactory;
        /// <summary>
        /// Builds the networks modal's view model from the current wifi data and oauth; the item
        /// argument is null when adding a network and the chosen row when editing one.
        /// </summary>
        private readonly Func<WifiData, WifiOAuth, AccessPointItem, WifiNetworksViewModel> m_wifiNetworksFactory;
        /// <summary>
        /// Holds the Value of the passed Optional; UpdateState treats null here as having no
        /// signed-in account on Connect-capable devices.
        /// </summary>
        private readonly ConnectAccount _connectAccount;

        /// <summary>
        /// Replaced by RefreshDevice when the connection status changes; the PropertyChanged
        /// handler is moved to the new instance each time.
        /// </summary>
        private IClientDevice m_device;
        private WifiData m_wifiData;
        private WifiOAuth m_wifiOAuth;
        private ManageWifiState m_state;

        /// <summary>
        /// Becomes true once wifi data was supplied or a read succeeded. While it is false on an
        /// ANT wifi scale, ShowIndexLoadState holds and the page searches for the index instead of
        /// just reading settings.
        /// </summary>
        private bool m_hasReadNetworks;

        /// <summary>
        /// Cancels the LoadIndexAsync polling loop; ResetPage cancels and replaces it, and Dispose
        /// cancels it.
        /// </summary>
        private CancellationTokenSource m_deviceSearchCanceller;
        private TaskAdapter m_wifiLoadingTask;

        /// <summary>
        /// Operation token of the latest wifi read, kept so Dispose can cancel the operation.
        /// </summary>
        private OperationToken m_readWifiToken;
        private IEnumerable<AccessPointItem> m_accessPoints;
        /// <summary>
        /// Items the user deleted that can still be undone. UpdateAccessPoints merges them back
        /// into the list with Deleted set, so they stay visible. The set is cleared before a
        /// networks modal opens and when the device reconnects.
        /// </summary>
        private HashSet<AccessPointItem> m_deletedAccessPointItems = new HashSet<AccessPointItem>();

        private IAsyncCommand m_signInCommand;
        private IAsyncCommand m_createAccountCommand;
        private RelayCommand<AccessPointItem> m_undoDeletionCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageWifiViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The Navigation Service.</param>
        /// <param name="device">ManageWifi device.</param>
        /// <param name="antDeviceService">Ant device service.</param>
        /// <param name="operationService">The Operation Service.</param>
        /// <param name="deviceRepo">The device repository.</param>
        /// <param name="deviceService">The device service.</param>
        /// <param name="notificationManager">The notification manager.</param>
        /// <param name="ssoWidgetFactory">The Sso widget factory.</param>
        /// <param name="wifiNetworksFactory">The Wifi Networks factory.</param>
        /// <param name="connectAccount">The connect account.</param>
        /// <param name="wifiData">The (optional) known wifi data.</param>
        /// <param name="wifiOAuth">The (optional) known oauth data.</param>
        /// <param name="notificationTag">The (optional) notification tag.</param>
        /// <param name="attemptInitialAntLoad">Whether to attempt an initial ANT load for the Index.</param>
        public ManageWifiViewModel(
            INavigationService navigationService,
            IClientDevice device,
            IAntDeviceService antDeviceService,
            IOperationService operationService,
            IDeviceRepository deviceRepo,
            IDeviceService deviceService,
            INotificationManager notificationManager,
            Func<SsoConfig, ConnectSsoWidgetViewModel> ssoWidgetFactory,
            Func<WifiData, WifiOAuth, AccessPointItem, WifiNetworksViewModel> wifiNetworksFactory,
            Networking.Optional<ConnectAccount> connectAccount,
            WifiData wifiData = null,
            WifiOAuth wifiOAuth = null,
            string notificationTag = null,
            bool attemptInitialAntLoad = false)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_operationService = operationService ?? throw new ArgumentNullException(nameof(operationService));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_deviceRepo = deviceRepo ?? throw new ArgumentNullException(nameof(deviceRepo));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_wifiNetworksFactory = wifiNetworksFactory ?? throw new ArgumentNullException(nameof(wifiNetworksFactory));
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_ssoWidgetFactory = ssoWidgetFactory ?? throw new ArgumentNullException(nameof(ssoWidgetFactory));
            // Fallback tag example: a unit id of 3912345678 gives the tag "3912345678", with no
            // culture-specific grouping.
            m_notificationTag = notificationTag ?? m_device.UnitId.ToString(CultureInfo.InvariantCulture);
            _antDeviceService = antDeviceService;
            _connectAccount = connectAccount.Value;

            m_wifiData = wifiData;
            m_wifiOAuth = wifiOAuth;

            // When only wifi data carrying credentials is given, the oauth data is rebuilt from
            // those credentials, so UpdateState and later saves see an account.
            if (m_wifiOAuth == null && m_wifiData != null && m_wifiData.Credentials != null)
            {
                m_wifiOAuth = new WifiOAuth
                {
                    OAuthToken = m_wifiData.Credentials.oauth_token,
                    OAuthTokenSecret = m_wifiData.Credentials.oauth_secret,
                    Consumer = m_wifiData.Credentials.consumer_key,
                    Secret = m_wifiData.Credentials.consumer_secret
                };
            }

            // Initial state
            if (!device.Capabilities.SupportsConnect)
            {
                WifiWizardBodyText = Properties.Resources.WifiWizardNoConnectSupportBody;
            }
            else
            {
                WifiWizardBodyText = Properties.Resources.WifiWizardBody;
            }

            // Both subscriptions are removed again in Dispose, and RefreshDevice moves the device
            // handler when it swaps devices.
            m_deviceRepo.DevicesChanged += OnDeviceRepoDevicesChanged;
            m_device.PropertyChanged += OnDevicePropertyChanged;
            // Setting AccessPoints already runs UpdateState, so the page has a valid state before
            // any read starts.
            AccessPoints = new List<AccessPointItem>();
            // The modal and SSO flows run as async commands. Delete and undo are plain relay
            // commands that only start a TaskAdapter and return.
            FindNetworksCommand = new AsyncCommand(OpenFindNetworksAsync);
            EditNetworkCommand = new AsyncCommand<AccessPointItem>(
                EditNetwork);
            DeleteNetworkCommand = new RelayCommand<AccessPointItem>(DeleteNetwork);
            m_signInCommand = new AsyncCommand(SignInAsync);
            m_createAccountCommand = new AsyncCommand(CreateAccountAsync);
            m_undoDeletionCommand = new RelayCommand<AccessPointItem>(UndoDelete);

            // Supplied wifi data counts as already read: the list is built from it directly and no
            // device read or index search starts.
            if (m_wifiData != null)
            {
                m_hasReadNetworks = true;
                UpdateAccessPoints(null);
                UpdateState();
            }
            else
            {
                // attemptInitialAntLoad becomes m_hasReadNetworks in ResetPage. Passing true
                // therefore makes ShowIndexLoadState false and starts a direct read, while false
                // lets an ANT wifi scale enter the index search.
                ResetPage(attemptInitialAntLoad);
            }
        }

        /// <summary>
        /// Defines a factory for creating an instance of a <see cref="ManageWifiViewModel"/>.
        /// </summary>
        /// <param name="wifiData">The (optional) known wifi data.</param>
        /// <param name="wifiOAuth">The (optional) known oauth data.</param>
        /// <param name="notificationTag">The (optional) notification tag.</param>
        /// <param name="attemptInitialAntLoad">Whether to attempt an initial ANT load for the Index.</param>
        /// <returns>The created <see cref="ManageWifiViewModel"/>.</returns>
        public delegate ManageWifiViewModel AddWizardFactory(
            WifiData wifiData,
            WifiOAuth wifiOAuth,
            string notificationTag,
            bool attemptInitialAntLoad = true);

        /// <summary>
        /// Gets the current device.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public IClientDevice Device => m_device;

        /// <summary>
        /// Gets or sets the current Wifi Data settings.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public WifiData WifiData
        {
            get { return m_wifiData; }
            set
            {
                // The state is re-evaluated even when Set finds the value unchanged, because the
                // wifi data's own contents may differ.
                Set(() => WifiData, ref m_wifiData, value);
                UpdateState();
            }
        }

        /// <summary>
        /// Gets or sets the current WiFi management state.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public ManageWifiState State
        {
            get
            {
                return m_state;
            }

            set
            {
                // CanManageAccessPoints and ShouldDisplayAccessPointList are computed from State,
                // so bindings to them are notified here.
                Set(() => State, ref m_state, value);
                RaisePropertyChanged(() => CanManageAccessPoints);
                RaisePropertyChanged(() => ShouldDisplayAccessPointList);
            }
        }

        /// <summary>
        /// Gets a value indicating whether Access Points can be Managed.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public bool CanManageAccessPoints =>
            State == ManageWifiState.NoAccessPoints ||
            State == ManageWifiState.HasDeletedAccessPoints ||
            State == ManageWifiState.HasAccessPoints ||
            State == ManageWifiState.HasMaximumAccessPoints ||
            State == ManageWifiState.NotConnectedIndexScale;

        /// <summary>
        /// Gets a value indicating whether the Access Point List should be displayed.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public bool ShouldDisplayAccessPointList =>
            State == ManageWifiState.HasAccessPoints ||
            State == ManageWifiState.HasDeletedAccessPoints ||
            State == ManageWifiState.HasMaximumAccessPoints;

        /// <summary>
        /// Gets a value indicating whether the user can add more Access Points.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public bool CanAdd
        {
            get
            {
                if (m_wifiData != null)
                {
                    // Counts only stored items that are not flagged deleted. For example, a
                    // maximum of 7 with 7 live stored items gives false, and one pending deletion
                    // makes it true again.
                    return m_wifiData.MaxStoredAccessPoints > AccessPoints.Count(x => !x.Deleted && x.IsStored);
                }

                // Without wifi data no maximum is known, so adding is allowed.
                return true;
            }
        }

        /// <summary>
        /// Gets the loading task that is currently running if applicable.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public TaskAdapter WifiLoadingTask
        {
            get
            {
                return m_wifiLoadingTask;
            }

            private set
            {
                if (value != null)
                {
                    // The continuation runs UpdateState once the adapter's task finishes, which
                    // moves the page out of Loading whether the task succeeded, failed or was
                    // cancelled.
                    value.Completion.ContinueWith((result) => { UpdateState(); });
                }

                // UpdateState runs after Set, so it sees the new task and reports Loading while it
                // executes, unless a higher-priority state applies.
                Set(() => WifiLoadingTask, ref m_wifiLoadingTask, value);
                UpdateState();
            }
        }

        /// <summary>
        /// Gets or sets the list of saved access points.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public IEnumerable<AccessPointItem> AccessPoints
        {
            get
            {
                return m_accessPoints;
            }

            set
            {
                // Replacing the list re-evaluates the state, which depends on the stored, deleted
                // and maximum counts.
                Set(() => AccessPoints, ref m_accessPoints, value);
                UpdateState();
            }
        }

        /// <summary>
        /// Gets the command to edit a saved access point.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public AsyncCommand<AccessPointItem> EditNetworkCommand { get; private set; }

        /// <summary>
        /// Gets the command to delete a saved access point.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public RelayCommand<AccessPointItem> DeleteNetworkCommand { get; private set; }

        /// <summary>
        /// Gets the command to find new access points.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public IAsyncCommand FindNetworksCommand { get; private set; }

        /// <summary>
        /// Gets the command to sign in with a Connect account.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public IAsyncCommand SignInCommand => m_signInCommand;

        /// <summary>
        /// Gets the command to create a new Connect account.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public IAsyncCommand CreateAccountCommand => m_createAccountCommand;

        /// <summary>
        /// Gets the command to undo deleting an access point.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public ICommand UndoDeletionCommand => m_undoDeletionCommand;

        /// <summary>
        /// Gets a value indicating whether to show the Index Load State.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        private bool ShowIndexLoadState => !m_hasReadNetworks && m_device.IsAnt() && m_device.Capabilities.IsWifiScale;

        /// <summary>
        /// Gets the Wifi Wizard Body Text (depends on Connect Support).
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed. Suppression is OK here.")]
        public string WifiWizardBodyText { get; }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Stops the index search loop, cancels the pending wifi read, switches ANT keep-alive
            // off and detaches both event handlers, so the instance no longer reacts to the
            // repository or device.
            if (m_deviceSearchCanceller != null)
            {
                m_deviceSearchCanceller.Cancel();
            }

            m_operationService.CancelOperation(new OperationsRequest(m_readWifiToken));
            ConfigurePing(false);
            m_deviceRepo.DevicesChanged -= OnDeviceRepoDevicesChanged;
            m_device.PropertyChanged -= OnDevicePropertyChanged;
        }

        /// <summary>
        /// Refreshes Device in ViewModel. Can happen in cases where an initially disconnected device connects and operations need to be restarted.
        /// </summary>
        /// <param name="updatedDevice">Updated State of device.</param>
        public void RefreshDevice(IClientDevice updatedDevice)
        {
            // Only a change in connection status swaps the device. An update with the same status
            // is ignored, so other changes on the updated instance are not taken over here.
            if (m_device.IsConnected() != updatedDevice.IsConnected())
            {
                // The handler is moved before the swap, so the old instance stops raising
                // OAuthData updates into this page.
                m_device.PropertyChanged -= OnDevicePropertyChanged;
                m_device = updatedDevice;
                m_device.PropertyChanged += OnDevicePropertyChanged;

                if (m_device.IsConnected())
                {
                    // if the operation was canceled, we need to be able to re-initialize the list
                    m_deletedAccessPointItems.Clear();
                    // On reconnect the pending deletions are dropped, because the fresh read
                    // rebuilds the list from what the device actually stores.
                    WifiLoadingTask = new TaskAdapter(RefreshStoredAccessPointsAsync(null, CancellationToken.None), UiConstants.MiniumExecutionTimeShort);
                }
                else
                {
                    // Disconnecting needs no read; UpdateState reports NotConnectedUsb because the
                    // first check fails.
                    UpdateState();
                }
            }
        }

        /// <summary>
        /// Picks the first matching state in priority order: disconnected, index search pending,
        /// missing account or credentials, loading, then list contents. For example, a connected
        /// device with an account, no running task and three live stored items under a maximum of
        /// five ends as HasAccessPoints.
        /// </summary>
        private void UpdateState()
        {
            if (!m_device.IsConnected())
            {
                State = ManageWifiState.NotConnectedUsb;
            }
            else if (ShowIndexLoadState)
            {
                State = ManageWifiState.NotConnectedIndexScale;
            }
            else if ((_connectAccount == null && m_device.Capabilities.SupportsConnect) ||
                ((m_wifiData == null || m_wifiData.NeedsCredentials) && m_wifiOAuth == null && m_device.Capabilities.SupportsConnect))
            {
                // Reached on Connect-capable devices when no account is signed in, or when the
                // wifi data is missing or needs credentials and no oauth is known.
                State = ManageWifiState.NoAccount;
            }
            else if (WifiLoadingTask != null && WifiLoadingTask.IsExecuting)
            {
                State = ManageWifiState.Loading;
            }
            else if (!AccessPoints.Any(x => x.IsStored))
            {
                State = ManageWifiState.NoAccessPoints;
            }
            else if (!CanAdd)
            {
                // Checked before HasAccessPoints, so a full list always reports the maximum state
                // even though it also has live items.
                State = ManageWifiState.HasMaximumAccessPoints;
            }
            else if (AccessPoints.Any(x => !x.Deleted && x.IsStored))
            {
                State = ManageWifiState.HasAccessPoints;
            }
            else if (AccessPoints.Any(x => x.Deleted))
            {
                // Reached only when stored items exist, none is live, room remains and at least
                // one is flagged deleted.
                State = ManageWifiState.HasDeletedAccessPoints;
            }
            else
            {
                State = ManageWifiState.Unknown;
            }
        }

        /// <summary>
        /// Restarts loading from scratch: it sets whether the search state is bypassed, replaces
        /// the search token, then starts either the ANT index search loop or a direct read. The
        /// default false clears m_hasReadNetworks, so a reset on an ANT wifi scale returns to the
        /// index search.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1010:Opening square brackets must be spaced correctly", Justification = "Reviewed. Suppression is OK here.")]
        private void ResetPage(bool bypassSearchState = false)
        {
            m_hasReadNetworks = bypassSearchState;

            if (m_deviceSearchCanceller != null)
            {
                m_deviceSearchCanceller.Cancel();
            }

            m_deviceSearchCanceller = new CancellationTokenSource();

            // If we're trying to search for a WiFi index, but don't yet have settings,
            // then we need to display a "searching" UI, rather than reading settings, once.
            // However, this will only be the behavior if we want it to be.
            // (This might be false in cases where we're trying to configure a second ANT device.)
            if (ShowIndexLoadState)
            {
                // Keep-alive stays off while searching; LoadIndexAsync switches it on only after a
                // successful read.
                ConfigurePing(false);
                WifiLoadingTask = new TaskAdapter(LoadIndexAsync(m_deviceSearchCanceller.Token), UiConstants.MiniumExecutionTimeShort);
            }
            else
            {
                // The direct read is given CancellationToken.None, so cancelling the search token
                // does not affect it.
                WifiLoadingTask = new TaskAdapter(RefreshStoredAccessPointsAsync(null, CancellationToken.None), UiConstants.MiniumExecutionTimeShort);
            }
        }

        /// <summary>
        /// Reports whether the repository holds any ANT device with a different unit id. Any error
        /// counts as yes, which makes LoadIndexAsync retry at the slower 30-second interval.
        /// </summary>
        private async Task<bool> HasOtherAntDevicesAsync()
        {
            try
            {
                var devices = await m_deviceRepo.GetAllDevicesAsync();
                if (devices.Any(x => x.UnitId != m_device.UnitId && x.IsAnt()))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Couldn't determine if the user has other ANT devices, assuming yes.");
                return true;
            }

            return false;
        }

        private async Task OpenFindNetworksAsync(CancellationToken token)
        {
            Logger.Info("Launch find new networks modal");

            // Missing wifi data is replaced by an empty WifiData for the modal only; m_wifiData
            // itself stays null. The null item means adding rather than editing.
            var fnVm = m_wifiNetworksFactory(m_wifiData ?? new WifiData(), m_wifiOAuth, null);
            await DisplayNetworksModalAsync(fnVm, token);
        }

        private async Task EditNetwork(AccessPointItem item, CancellationToken token)
        {
            Logger.Info("Launch edit existing network modal");

            // The chosen row is handed to the modal, so it opens on that network for editing.
            var fnVm = m_wifiNetworksFactory(m_wifiData ?? new WifiData(), m_wifiOAuth, item);
            await DisplayNetworksModalAsync(fnVm, token);
        }

        private async Task DisplayNetworksModalAsync(WifiNetworksViewModel vm, CancellationToken token)
        {
            // If the device is not ready, the not-connected modal is shown; a true result from it
            // continues as though the device were ready.
            if (!await m_device.IsCommunicationReadyAsync(m_deviceService))
            {
                if (!m_navigationService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic))
                {
                    // The device has disconnected from the user cancelling the modal, and the state
                    // needs to be reverted back to not connected.
                    if (m_device.Capabilities.IsWifiScale)
                    {
                        ResetPage();
                    }

                    return;
                }
            }

            // Pending deletions are dropped before the modal opens, so the list rebuilt afterwards
            // no longer offers undo for them.
            m_deletedAccessPointItems.Clear();
            var result = m_navigationService.ShowModal<WifiNetworksResponse>(vm, true, ModalType.Generic);
            // A modal exception shows the save error banner and resets the page. If there is no
            // exception and no saved access point, nothing further happens.
            if (result.Exception != null)
            {
                OnCommunicationFailure(true);
            }
            else if (result.SavedAccessPoint != null)
            {
                if (result.NewWifiData == null)
                {
                    // This means that we didn't perform wifi settings file operations while the modal
                    // was displaying, and need to resume the operation.
                    WifiLoadingTask = new TaskAdapter(RefreshStoredAccessPointsAsync(result.SavedAccessPoint, token), UiConstants.MiniumExecutionTimeShort);
                }
                else
                {
                    // Setting WifiData runs UpdateState; UpdateAccessPoints then rebuilds the list
                    // and marks the saved item for display.
                    WifiData = result.NewWifiData;
                    UpdateAccessPoints(result.SavedAccessPoint);
                }
            }
        }

        private void DeleteNetwork(AccessPointItem item)
        {
            // Assigning to WifiLoadingTask shows Loading while the save runs and runs UpdateState
            // again when it ends.
            WifiLoadingTask = new TaskAdapter(DeleteNetworkFromDeviceAsync(item, CancellationToken.None), UiConstants.MiniumExecutionTimeShort);
        }

        private void UndoDelete(AccessPointItem item)
        {
            Logger.Info("Undoing WiFi network deletion.");
            // Undo runs through WifiLoadingTask like a delete, so the page shows Loading until the
            // save finishes.
            WifiLoadingTask = new TaskAdapter(UndoDeleteFromDeviceAsync(item, CancellationToken.None), UiConstants.MiniumExecutionTimeShort);
        }

        /// <summary>
        /// The deletion is optimistic: the item is flagged and moved into the pending set before
        /// the save. If the save throws, both changes are rolled back. The stored access point
        /// itself is added back as well.
        /// </summary>
        private async Task DeleteNetworkFromDeviceAsync(AccessPointItem item, CancellationToken token)
        {
            if (!await m_device.IsCommunicationReadyAsync(m_deviceService))
            {
                if (!m_navigationService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic))
                {
                    // The device has disconnected from the user cancelling the modal, and the state
                    // needs to be reverted back to not connected.
                    if (m_device.Capabilities.IsWifiScale)
                    {
                        ResetPage();
                    }

                    return;
                }
            }

            // Null wifi data becomes an empty WifiData, so the removal and the save have a target.
            m_wifiData = m_wifiData ?? new WifiData();

            item.Deleted = true;
            // The item joins the pending set, so UpdateAccessPoints keeps showing it, flagged,
            // with an undo option after its stored point leaves the wifi data.
            m_deletedAccessPointItems.Add(item);
            m_wifiData.StoredAccessPoints.Remove(item.StoredAccessPoint);

            try
            {
                Logger.Info($"Saving {m_wifiData.StoredAccessPoints.Count} access points to device {m_device.UnitId}.");
                // Known oauth data is copied into the credentials block, so the saved file carries
                // the account data.
                if (m_wifiOAuth != null)
                {
                    m_wifiData.Credentials = new OAuthCredentials
                    {
                        consumer_key = m_wifiOAuth.Consumer,
                        consumer_secret = m_wifiOAuth.Secret,
                        oauth_token = m_wifiOAuth.OAuthToken,
                        oauth_secret = m_wifiOAuth.OAuthTokenSecret
                    };
                }

                await m_device.SaveWifiFileAsync(m_operationService, m_wifiData);
                Logger.Info("Saved configuration data");
            }
            catch (Exception e)
            {
                Logger.Error(e, string.Empty);
                item.Deleted = false;
                m_deletedAccessPointItems.Remove(item);
                m_wifiData.StoredAccessPoints.Add(item.StoredAccessPoint);
                // ANT wifi scales also get a page reset, which clears m_hasReadNetworks and
                // re-enters the index search; other devices only see the error banner.
                OnCommunicationFailure(m_device.IsAnt() && m_device.Capabilities.IsWifiScale);
                return;
            }

            // The list is rebuilt so the deleted item appears flagged, and the placeholder row can
            // return now that a slot is free.
            UpdateAccessPoints(null);
        }

#pragma warning disable SA1513 // Closing brace must be followed by blank line
        /// <summary>
        /// Polls for an ANT index scale by retrying the wifi read until a read succeeds or the
        /// token is cancelled. Between attempts it waits 30 seconds when other ANT devices are
        /// known, otherwise 5 seconds. On success it switches ANT keep-alive on and leaves the
        /// loop.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1118:ParameterMustNotSpanMultipleLines", Justification = "Reviewed. Suppression is OK here.")]
        private async Task LoadIndexAsync(CancellationToken token)
        {
            var hasOtherAntDevices = await HasOtherAntDevicesAsync();
            do
            {
#pragma warning restore SA1513 // Closing brace must be followed by blank line
                // The read starts before the first cancellation check, so an attempt may already
                // be under way when cancellation is noticed.
                var refreshTask = RefreshStoredAccessPointsAsync(null, token);

                try
                {
                    token.ThrowIfCancellationRequested();
                    await refreshTask;
                    // A cancellation that arrives while the read is in flight still discards its
                    // success, so keep-alive is not switched on for a page that is being reset or
                    // disposed.
                    token.ThrowIfCancellationRequested();
                    Logger.Info("ManageWifi page discovered index device.");
                    ConfigurePing(true);
                    break;
                }
                catch (Exception e)
                {
                    // Only cancellation leaves the loop; any other read failure is swallowed and
                    // retried after the delay. m_hasReadNetworks is false during the search, so a
                    // failed read here does not cause ResetPage inside
                    // RefreshStoredAccessPointsAsync.
                    if (e is OperationCanceledException)
                    {
                        throw;
                    }
                }

                // The delay also watches the token, so cancelling during the wait throws
                // OperationCanceledException out of the loop.
                await Task.Delay(hasOtherAntDevices ? TimeSpan.FromSeconds(30) : TimeSpan.FromSeconds(5), token);
            }
            while (!token.IsCancellationRequested);
        }

        /// <summary>
        /// Reads the settings file from the device through a tracked operation and stores it in
        /// WifiData. It then derives oauth from embedded credentials if none is known and rebuilds
        /// the list. A disconnected device returns without reading.
        /// </summary>
        private async Task RefreshStoredAccessPointsAsync(AccessPointItem savedAccessPoint, CancellationToken cancelToken)
        {
            if (!m_device.IsConnected())
            {
                Logger.Warn("Cannot get wifi networks from disconnected device");
                return;
            }

            Logger.Info("Getting Wifi info from existing device files");
            // The token is kept in a field so Dispose can cancel this read.
            m_readWifiToken = m_device.StartReadWifi(m_operationService);
            try
            {
                // Assigning through the property runs UpdateState, so the state reflects the new
                // data before the list is rebuilt.
                WifiData = await m_device.GetReadWifiResultAsync(m_readWifiToken, m_operationService);
            }
            catch (Exception)
            {
                // After an earlier successful read, a failure on an ANT wifi scale resets the page
                // to the index search. The exception is still rethrown to the awaiting TaskAdapter
                // or LoadIndexAsync.
                if (m_hasReadNetworks && m_device.IsAnt() && m_device.Capabilities.IsWifiScale)
                {
                    ResetPage();
                }

                throw;
            }

            // Set only after a successful read, so later failures on ANT wifi scales trigger the
            // reset above.
            m_hasReadNetworks = true;

            // Same derivation as in the constructor: oauth already known, for example from
            // sign-in, is never overwritten by the file's credentials.
            if (m_wifiOAuth == null && WifiData.Credentials != null)
            {
                m_wifiOAuth = new WifiOAuth
                {
                    OAuthToken = WifiData.Credentials.oauth_token,
                    OAuthTokenSecret = WifiData.Credentials.oauth_secret,
                    Consumer = WifiData.Credentials.consumer_key,
                    Secret = WifiData.Credentials.consumer_secret
                };
            }

            UpdateAccessPoints(savedAccessPoint);
        }

        /// <summary>
        /// Builds the displayed list: one item per stored access point, plus the pending deleted
        /// items, sorted, then an empty placeholder row while room remains. For example, with a
        /// maximum of 5, three items counted as live and stored and one pending deletion, the
        /// sorted four-item list gets a fifth, empty row because 3 &lt; 5.
        /// </summary>
        private void UpdateAccessPoints(AccessPointItem savedAccessPoint)
        {
            m_wifiData = m_wifiData ?? new WifiData();

            List<AccessPointItem> access = new List<AccessPointItem>();
            foreach (StoredAccessPoint sap in m_wifiData.StoredAccessPoints)
            {
                access.Add(new AccessPointItem(null, sap));
            }

            access.AddRange(m_deletedAccessPointItems);
            access.Sort();

            if (m_wifiData == null || m_wifiData.MaxStoredAccessPoints > access.Count(x => !x.Deleted && x.IsStored))
            {
                access.Add(new AccessPointItem(null, null));
            }

            if (savedAccessPoint != null)
            {
                // The saved item is matched by CompareTo rather than by reference, because the
                // stored-point items here are newly built. A match is flagged IsSavedShowing.
                AccessPointItem item = access.FirstOrDefault(x => x.CompareTo(savedAccessPoint) == 0);
                if (item != null)
                {
                    item.IsSavedShowing = true;
                }
            }

            // Assigning through the property raises the change and runs UpdateState on the new
            // list.
            AccessPoints = access;
        }

        private void OnDeviceRepoDevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            // Only repository changes that include this page's unit id reach RefreshDevice.
            var device = e.Find(m_device.UnitId);
            if (device != null)
            {
                RefreshDevice(device);
            }
        }

        private void OnDevicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to the device's OAuthData can change which account state applies, so the
            // state is re-evaluated.
            if (e.PropertyName == nameof(m_device.OAuthData))
            {
                UpdateState();
            }
        }

        /// <summary>
        /// Shows the SSO widget in account-creation mode. On a complete result it adopts the
        /// returned oauth and wifi data, updates the device in the repository and re-evaluates the
        /// state. A null or incomplete result changes nothing.
        /// </summary>
        private async Task CreateAccountAsync(CancellationToken token)
        {
            var config = new SsoConfig(SsoConfig.SsoState.IsCreatingAccount, SsoConfig.SsoClient.ExpressConnect, SsoConfig.SsoInstructions.None, 1, true, true);
            var ssoWidget = m_ssoWidgetFactory(config);
            var result = m_navigationService.ShowModal(ssoWidget, true, ModalType.Generic);
            if (result != null && result.IsComplete)
            {
                m_wifiOAuth = result.WifiOAuth;
                // Assigned to the field directly, so nothing is raised and the list is not
                // rebuilt; only RefreshConnectStatus's UpdateState follows.
                m_wifiData = result.WifiData;
                await RefreshConnectStatus();
            }
        }

        private async Task SignInAsync(CancellationToken token)
        {
            // Same flow as account creation, except the widget opens in its default sign-in state.
            var config = new SsoConfig(SsoConfig.SsoState.None, SsoConfig.SsoClient.ExpressConnect, SsoConfig.SsoInstructions.None, 1, true, true);
            var ssoWidget = m_ssoWidgetFactory(config);
            var result = m_navigationService.ShowModal(ssoWidget, true, ModalType.Generic);
            if (result != null && result.IsComplete)
            {
                m_wifiOAuth = result.WifiOAuth;
                m_wifiData = result.WifiData;
                await RefreshConnectStatus();
            }
        }

        private async Task RefreshConnectStatus()
        {
            // The device is persisted through the repository before the state is re-evaluated.
            await m_deviceRepo.UpdateDeviceAsync(m_device);
            UpdateState();
        }

        private void ConfigurePing(bool shouldPing)
        {
            if (shouldPing)
            {
                // TimeSpan.Zero is the timeout used for devices that are not wifi scales.
                var timeout = TimeSpan.Zero;

                if (m_device.Capabilities.IsWifiScale)
                {
                    // If we have lost connection to our Index, don't ping continuously
                    timeout = IndexPingTimeout;
                }

                _antDeviceService.KeepAlive(true, timeout);
            }
            else
            {
                // Switching keep-alive off always passes a zero timeout.
                _antDeviceService.KeepAlive(false, TimeSpan.Zero);
            }
        }

        private void OnCommunicationFailure(bool shouldReloadSettings)
        {
            // Posts the save error banner under m_notificationTag. When a reload is requested, the
            // page restarts through ResetPage, which on ANT wifi scales re-enters the index
            // search.
            var notification = NotificationBanner.CreateNotification(
                NotificationType.WorkStatus,
                NotificationDisplayType.Error,
                Properties.Resources.WifiFileSaveError,
                m_notificationTag);
            m_notificationManager.AddNotification(notification);

            if (shouldReloadSettings)
            {
                ResetPage();
            }
        }

        private async Task UndoDeleteFromDeviceAsync(AccessPointItem accessPointItem, CancellationToken cancellationToken)
        {
            if (accessPointItem == null)
            {
                throw new ArgumentNullException(nameof(accessPointItem));
            }

            // The access point is put back before saving. Each failure path below removes it
            // again, except cancelling the not-connected modal on a wifi scale, which resets the
            // page instead.
            WifiData.StoredAccessPoints.Add(accessPointItem.StoredAccessPoint);

            try
            {
                // Credentials are written when the data needs them or oauth is already known;
                // without oauth the user is first asked to sign in or create an account.
                if (WifiData.NeedsCredentials || m_wifiOAuth != null)
                {
                    if (m_wifiOAuth == null)
                    {
                        // The user is in a state where they can use the add wifi modal, but they don't need to.
                        // This is because they're configuring wifi on a second device of the same type, and can just re-use the oauth.
                        // So we need to get oauth before performing the operation for saving the wifi file.
                        var config = new SsoConfig(SsoConfig.SsoState.CanCreateAccount, SsoConfig.SsoClient.ExpressConnect, SsoConfig.SsoInstructions.None, 1, true, true);
                        var ssoWidget = m_ssoWidgetFactory(config);
                        var result = m_navigationService.ShowModal(ssoWidget, true, ModalType.Generic);
                        if (result != null && result.IsComplete)
                        {
                            m_wifiOAuth = result.WifiOAuth;
                        }

                        // A null or incomplete SSO result leaves oauth null. The undo is then
                        // abandoned and the access point removed again, while the item stays in
                        // the pending set and remains undoable.
                        if (m_wifiOAuth == null)
                        {
                            Logger.Error($"Unable to get oauth data for device {m_device.UnitId}");
                            WifiData.StoredAccessPoints.Remove(accessPointItem.StoredAccessPoint);
                            return;
                        }
                    }

                    WifiData.Credentials = new OAuthCredentials
                    {
                        consumer_key = m_wifiOAuth.Consumer,
                        consumer_secret = m_wifiOAuth.Secret,
                        oauth_token = m_wifiOAuth.OAuthToken,
                        oauth_secret = m_wifiOAuth.OAuthTokenSecret
                    };
                }

                // The connection check follows the credential step, so the sign-in modal can
                // appear before the not-connected modal.
                if (!await m_device.IsCommunicationReadyAsync(m_deviceService))
                {
                    if (!m_navigationService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic))
                    {
                        // The device has disconnected from the user cancelling the modal, and the state
                        // needs to be reverted back to not connected.
                        if (m_device.Capabilities.IsWifiScale)
                        {
                            ResetPage();
                            return;
                        }

                        WifiData.StoredAccessPoints.Remove(accessPointItem.StoredAccessPoint);
                        return;
                    }
                }

                await m_device.SaveWifiFileAsync(m_operationService, WifiData);
                // The item leaves the pending set only after a successful save; the rebuilt list
                // then shows it from the wifi data as a normal entry.
                m_deletedAccessPointItems.Remove(accessPointItem);
                UpdateAccessPoints(null);
                Logger.Info("Saved configuration data");
            }
            catch (Exception e)
            {
                Logger.Error(e, string.Empty);
                // The access point is removed again so the wifi data matches the device, and the
                // item stays pending and flagged deleted.
                WifiData.StoredAccessPoints.Remove(accessPointItem.StoredAccessPoint);
                OnCommunicationFailure(m_device.IsAnt() && m_device.Capabilities.IsWifiScale);
                return;
            }
        }
    }
}
