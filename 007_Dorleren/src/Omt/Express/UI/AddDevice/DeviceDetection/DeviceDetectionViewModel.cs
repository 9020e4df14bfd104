/*
 * Drives the add-device detection page by gathering detected devices and cards from several
 * optional view providers and showing one of three page states. The view model merges provider
 * results into one sorted list and moves between attach, found and nothing-found states.
 * InitializeAsync leaves out devices already in the repository, merges the first results and
 * starts a single ANT search. Later provider events feed the same merge, and the list is shared
 * with the processing flag and page-state checks under one lock. Entering the attach state
 * restarts a minimum-delay task and a help timer, both tied to one cancellation source. The nested
 * Factory resolves an owned instance and sets it up for the standard, map-update or marine flow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.Features.OwnedInstances;
using DeviceManagement.Ant;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.AddDevice.Help;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection.ViewProviders;
using Dorleren.Omt.Express.UI.AddVessel;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.DeviceHub;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Express.UI.Updates;
using Dorleren.Omt.Express.UI.Updates.Map;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.WhiteLabelCheckout;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NLog;
using Networking;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    /// <summary>
    /// Handles detection of new/free clients and cards and displays them on
    /// the page.
    /// </summary>
    public class DeviceDetectionViewModel : ViewModelBase, INotificationConsumer, IDisposable, INavigateAware
    {
        #region Constants

        /// <summary>
        /// Each value makes exactly one of DisplayAttachDevice, DisplayDevicesFound and
        /// DisplayNothingFound true.
        /// </summary>
        private enum PageState
        {
            AttachDevice,
            DevicesFound,
            NothingFound
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A random tag unique to each instance, used for both the notification filter and the
        /// nothing-found banner, so the filter matches only this page's banner.
        /// </summary>
        private readonly string m_detectionNotifications = Guid.NewGuid().ToString();

        /// <summary>
        /// Guards NewItems and every enumeration of it; the item-change merge, the processing flag,
        /// Dispose and the page-state decisions all take it, and the C# lock is re-entrant, so the
        /// NewItems setter can run inside an outer lock.
        /// </summary>
        private readonly object m_itemLock = new object();

        private const string PrepareSdUrl =
            "https://manuals.example/webhelp/prepare-sd-card.html";

        /// <summary>
        /// Time spent in the attach state, with this page still current, before RunHelpTimerAsync
        /// moves to the found state, shows the nothing-found banner or opens the help page.
        /// </summary>
        private static readonly TimeSpan HelpAlertDelay = TimeSpan.FromSeconds(61);

        #endregion

        #region Fields

        private readonly PendingItem m_pendingItem;
        private readonly IAccountService m_accountService;
        private readonly IDeviceRepository m_deviceRepo;
        private readonly INavigationService m_navigationService;
        private readonly INotificationManager m_notificationManager;
        private readonly ILinkProcess m_linkProcess;
        private readonly ISubService m_subService;
        private readonly Func<MarineSsoRequest, MarineSsoWidgetViewModel> m_ssoWidgetFactory;

        /// <summary>
        /// Replaced as a whole on each merge and never changed in place, so a reader holding the
        /// old reference keeps a steady snapshot.
        /// </summary>
        private IReadOnlyList<IDetectedItemModel> m_newItems;
        private PageState m_pageState;
        /// <summary>
        /// Created anew each time the attach state is entered; cancelling it stops the help timer
        /// and the minimum delay. SignInAsync and Dispose also cancel it.
        /// </summary>
        private CancellationTokenSource m_searchCancellationSource;
        /// <summary>
        /// OnDetectedItemsChanged awaits this before it changes the page, so detection cannot
        /// switch the page before a minimum time has passed. The constructor's version has no
        /// token; later versions use m_searchCancellationSource.
        /// </summary>
        private Task m_minimumDelayTask;

        /// <summary>
        /// Set from whichever item last reported an IsProcessing change; while it is true, back
        /// navigation is blocked and all items are disabled.
        /// </summary>
        private bool m_itemIsProcessing;
        /// <summary>
        /// Passed to the ANT search and cancelled only in Dispose.
        /// </summary>
        private readonly CancellationTokenSource _antSearchCts = new CancellationTokenSource();

        /// <summary>
        /// Created once and reused; UpdatePageState adds it in the nothing-found state and
        /// dismisses it in every other state.
        /// </summary>
        private readonly NotificationBanner m_nothingFoundNotification;

        /// <summary>
        /// The provider fields may be null when the Factory leaves a provider out, and every use
        /// checks for null first.
        /// </summary>
        private readonly MarineDeviceViewProvider m_marineDeviceViewProvider;

        private readonly StandardDeviceViewProvider m_standardDeviceViewProvider;

        private readonly UnsupportedDeviceViewProvider m_unsupportedDeviceViewProvider;

        private readonly MarineCardViewProvider m_marineCardViewProvider;

        private readonly AntDeviceViewProvider m_antDeviceProvider;

        private readonly AoemDeviceViewProvider m_aoemDeviceViewProvider;

        #endregion

        #region Properties

        public IEnumerable<NotificationFilter> NotificationFilters { get; }

        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;

        private bool m_canGoBack;
        /// <summary>
        /// The getter returns false while an item is processing, whatever was stored. The setter
        /// raises NavigationConfigurationChanged with both effective values.
        /// </summary>
        public bool CanGoBack
        {
            get
            {
                return m_canGoBack && !m_itemIsProcessing;
            }
            set
            {
                Set(() => CanGoBack, ref m_canGoBack, value);
                NavigationConfigurationChanged?.Invoke(this,
                    new NavigationConfigurationEventArgs(CanGoBack, CanGoBackToRoot));
            }
        }

        private bool m_canGoBackToRoot;
        public bool CanGoBackToRoot
        {
            get
            {
                // Combines the stored flag with the processing state, in the same way as
                // CanGoBack.
                return m_canGoBackToRoot && !m_itemIsProcessing;
            }
            set
            {
                Set(() => CanGoBackToRoot, ref m_canGoBackToRoot, value);
                NavigationConfigurationChanged?.Invoke(this,
                    new NavigationConfigurationEventArgs(CanGoBack, CanGoBackToRoot));
            }
        }

        public bool DisplayAttachDevice
        {
            get { return m_pageState == PageState.AttachDevice; }
        }

        public bool DisplayDevicesFound
        {
            get { return m_pageState == PageState.DevicesFound; }
        }

        public bool DisplayNothingFound
        {
            get { return m_pageState == PageState.NothingFound; }
        }

        public bool ShowHelp { get; set; }

        /// <summary>
        /// The private setter first raises the navigation change, so the back buttons follow the
        /// new value, and then enables or disables every current item under the lock.
        /// </summary>
        public bool ItemIsProcessing
        {
            get { return m_itemIsProcessing; }
            private set
            {
                Set(() => ItemIsProcessing, ref m_itemIsProcessing, value);
                NavigationConfigurationChanged?.Invoke(this,
                    new NavigationConfigurationEventArgs(CanGoBack, CanGoBackToRoot));
                lock (m_itemLock)
                {
                    foreach (var item in NewItems)
                    {
                        item.IsEnabled = !m_itemIsProcessing;
                    }
                }
            }
        }

        public RelayCommand SearchAgainCommand { get; }

        public RelayCommand HelpCommand { get; }

        public RelayCommand CancelCommand { get; }

        public string PlugInHeader { get; set; }

        public bool ShowSdDescription { get; set; }

        public string ImagePath { get; set; }

        public bool ShowSignIn { get; set; }

        public AsyncCommand SignInCommand { get; }

        /// <summary>
        /// Assignment happens under m_itemLock; callers such as OnDetectedItemsChanged already hold
        /// it, and the lock is re-entrant.
        /// </summary>
        public IReadOnlyList<IDetectedItemModel> NewItems
        {
            get { return m_newItems; }
            private set
            {
                lock (m_itemLock)
                {
                    Set(() => NewItems, ref m_newItems, value);
                }
            }
        }

        public bool ShowNothingFound { get; set; }

        public RelayCommand PrepareSdCardCommand { get; }

        #endregion

        #region Construction

        /// <summary>
        /// Only the eight service arguments are checked for null; the provider arguments may be
        /// null, and the Factory passes null for the providers a flow does not use.
        /// </summary>
        public DeviceDetectionViewModel(PendingItem pendingItem,
            IDeviceRepository deviceRepo,
            IAccountService accountService,
            INavigationService navigationService,
            INotificationManager notificationManager,
            ILinkProcess linkProcess,
            ISubService subService,
            Func<MarineSsoRequest, MarineSsoWidgetViewModel> ssoWidgetFactory,
            StandardDeviceViewProvider standardDeviceProvider,
            AntDeviceViewProvider antProvider,
            UnsupportedDeviceViewProvider unsupportedDeviceProvider,
            MarineDeviceViewProvider marineDeviceProvider,
            MarineCardViewProvider marineCardProvider,
            AoemDeviceViewProvider aoemDeviceViewProvider)
        {
            if (pendingItem == null)
            {
                throw new ArgumentNullException(nameof(pendingItem));
            }

            if (deviceRepo == null)
            {
                throw new ArgumentNullException(nameof(deviceRepo));
            }

            if (accountService == null)
            {
                throw new ArgumentNullException(nameof(accountService));
            }

            if (navigationService == null)
            {
                throw new ArgumentNullException(nameof(navigationService));
            }

            if (notificationManager == null)
            {
                throw new ArgumentNullException(nameof(notificationManager));
            }

            if (linkProcess == null)
            {
                throw new ArgumentNullException(nameof(linkProcess));
            }

            if (subService == null)
            {
                throw new ArgumentNullException(nameof(subService));
            }

            if (ssoWidgetFactory == null)
            {
                throw new ArgumentNullException(nameof(ssoWidgetFactory));
            }

            m_pendingItem = pendingItem;
            m_deviceRepo = deviceRepo;
            m_accountService = accountService;
            m_navigationService = navigationService;
            m_notificationManager = notificationManager;
            m_linkProcess = linkProcess;
            m_subService = subService;
            m_ssoWidgetFactory = ssoWidgetFactory;

            m_marineDeviceViewProvider = marineDeviceProvider;
            m_standardDeviceViewProvider = standardDeviceProvider;
            m_unsupportedDeviceViewProvider = unsupportedDeviceProvider;
            m_marineCardViewProvider = marineCardProvider;
            m_antDeviceProvider = antProvider;
            m_aoemDeviceViewProvider = aoemDeviceViewProvider;

            // Started without a token, so this first delay cannot be cancelled; entering the
            // attach state replaces it with a cancellable one.
            m_minimumDelayTask =  Task.Delay(UiConstants.MiniumExecutionTimeLong);

            // Starts as an empty list so NewItems is never null when enumerated or passed to
            // Any().
            NewItems = new List<IDetectedItemModel>().AsReadOnly();
            NotificationFilters = new[] { NotificationFilter.CreateFilter(m_detectionNotifications) };

            SearchAgainCommand = new RelayCommand(SearchAgain);
            HelpCommand = new RelayCommand(OpenHelp);
            CancelCommand = new RelayCommand(Cancel);
            PrepareSdCardCommand = new RelayCommand(() => m_linkProcess.TryStart(PrepareSdUrl));
            SignInCommand = new AsyncCommand(SignInAsync);

            // The banner carries the instance tag, so the filter set two lines above matches it.
            m_nothingFoundNotification = NotificationBanner.CreateNotification(NotificationType.WorkStatus,
                NotificationDisplayType.Error,
                Resources.DeviceOrChartNotFoundBanner,
                m_detectionNotifications);

            // Lets the page reset the pending item and choose its state again whenever navigation
            // comes back to it.
            m_navigationService.CurrentPageChanged += NavigationServiceOnPageChanged;

            m_subService.Subscribe<DeviceDetailsFailedMessage>(OnDetailsFailedMessage);

            // Not awaited, so the constructor returns before any items are loaded, and an
            // exception stays inside the returned task.
            InitializeAsync();
        }

        /// <summary>
        /// Blocks out every device already in the repository on each provider, so registered
        /// devices are not offered again. It then subscribes to change events and starts all model
        /// requests before awaiting any, so they run at the same time; they are awaited in list
        /// order. Marine cards are read at once without blocking out repository devices. The merged
        /// results go through OnDetectedItemsChanged before the ANT search starts.
        /// </summary>
        private async Task InitializeAsync()
        {
            var devices = await m_deviceRepo.GetAllDevicesAsync();
            var initialModels = new List<IDetectedItemModel>();
            var pendingModelRequests = new List<Task<IEnumerable<IDetectedItemModel>>>();

            if (m_standardDeviceViewProvider != null)
            {
                foreach (var device in devices)
                {
                    m_standardDeviceViewProvider.BlacklistUnitId(device.UnitId);
                }

                m_standardDeviceViewProvider.ConnectedDevicesChanged += OnProviderItemsChanged;
                pendingModelRequests.Add(m_standardDeviceViewProvider.GetDetectedDeviceModelsAsync());
            }

            if (m_unsupportedDeviceViewProvider != null)
            {
                foreach (var device in devices)
                {
                    m_unsupportedDeviceViewProvider.BlacklistUnitId(device.UnitId);
                }

                m_unsupportedDeviceViewProvider.ConnectedDevicesChanged += OnProviderItemsChanged;
                pendingModelRequests.Add(m_unsupportedDeviceViewProvider.GetDetectedDeviceModelsAsync());
            }

            // ANT devices are blocked out by a composite ID made from the unit ID, model, device
            // type and manufacturer. No change event is subscribed for this provider; ANT results
            // arrive only through SearchForAntDeviceAsync.
            if (this.m_antDeviceProvider != null)
            {
                foreach (var device in devices)
                {
                    this.m_antDeviceProvider.BlacklistDevice(new AntDeviceId(
                        device.UnitId,
                        device.Model,
                        device.Device.DeviceType,
                        device.Device.ManufacturerID));
                }
            }

            if (m_marineDeviceViewProvider != null)
            {
                foreach (var device in devices)
                {
                    m_marineDeviceViewProvider.BlacklistUnitId(device.UnitId);
                }

                m_marineDeviceViewProvider.ConnectedDevicesChanged += OnProviderItemsChanged;
                pendingModelRequests.Add(m_marineDeviceViewProvider.GetDetectedDeviceModelsAsync());
            }

            if (m_marineCardViewProvider != null)
            {
                m_marineCardViewProvider.ConnectedCardsChanged += OnProviderItemsChanged;
                initialModels.AddRange(m_marineCardViewProvider.GetDetectedCards());
            }

            if (m_aoemDeviceViewProvider != null)
            {
                foreach (var device in devices)
                {
                    m_aoemDeviceViewProvider.BlacklistUnitId(device.UnitId);
                }

                m_aoemDeviceViewProvider.ConnectedDevicesChanged += OnProviderItemsChanged;
                pendingModelRequests.Add(m_aoemDeviceViewProvider.GetDetectedDeviceModelsAsync());
            }

            foreach (var modelRequest in pendingModelRequests)
            {
                var results = await modelRequest;
                initialModels.AddRange(results);
            }

            // When nothing is found yet, the merge is skipped and the page keeps its current state
            // until a provider event or page change arrives.
            if (initialModels.Any())
            {
                await OnDetectedItemsChanged(initialModels);
            }

            // Not awaited; it runs until a result arrives or Dispose cancels _antSearchCts.
            SearchForAntDeviceAsync(_antSearchCts.Token);
        }

        #endregion

        #region INavigateAware

        /// <summary>
        /// Cancels the ANT search and the help timer, then removes every subscription made in the
        /// constructor and InitializeAsync. Last, it detaches the property handler from each item
        /// still listed, so providers and items no longer call back into this instance.
        /// </summary>
        public void Dispose()
        {
            _antSearchCts.Cancel();
            m_searchCancellationSource?.Cancel();
            m_navigationService.CurrentPageChanged -= NavigationServiceOnPageChanged;
            m_subService.Unsubscribe<DeviceDetailsFailedMessage>(OnDetailsFailedMessage);
            if (m_marineDeviceViewProvider != null)
            {
                m_marineDeviceViewProvider.ConnectedDevicesChanged -= OnProviderItemsChanged;
            }

            if (m_standardDeviceViewProvider != null)
            {
                m_standardDeviceViewProvider.ConnectedDevicesChanged -= OnProviderItemsChanged;
            }

            if (m_unsupportedDeviceViewProvider != null)
            {
                m_unsupportedDeviceViewProvider.ConnectedDevicesChanged -= OnProviderItemsChanged;
            }

            if (m_marineCardViewProvider != null)
            {
                m_marineCardViewProvider.ConnectedCardsChanged -= OnProviderItemsChanged;
            }

            if (m_aoemDeviceViewProvider != null)
            {
                m_aoemDeviceViewProvider.ConnectedDevicesChanged -= OnProviderItemsChanged;
            }

            lock (m_itemLock)
            {
                foreach (var item in NewItems)
                {
                    item.PropertyChanged -= OnItemModelPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Always allows navigation away from this page.
        /// </summary>
        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }

        #endregion

        #region Command Handlers

        /// <summary>
        /// Returning to the attach state cancels the old help timer and minimum delay and starts
        /// new ones.
        /// </summary>
        private void SearchAgain()
        {
            UpdatePageState(PageState.AttachDevice);
        }

        private void OpenHelp()
        {
            m_navigationService.Navigate<AddDeviceHelpViewModel>();
        }

        /// <summary>
        /// Clears the pending item before leaving, then goes back to the hub, dashboard or
        /// device-chooser page.
        /// </summary>
        private void Cancel()
        {
            m_pendingItem.Reset();
            m_navigationService.GoBackToType(typeof(DeviceHubViewModel),
                typeof(DeviceDashboardViewModel),
                typeof(ChooseADeviceViewModel));
        }

        #endregion

        #region Events Handlers

        /// <summary>
        /// Cancels the help timer so it cannot navigate while the SSO modal is open. A null GUID
        /// means the modal was dismissed. A failed account lookup is treated the same as a missing
        /// account: a placeholder account is built from the GUID and the add-vessel page opens. A
        /// found account opens its dashboard.
        /// </summary>
        private async Task SignInAsync(CancellationToken token)
        {
            m_searchCancellationSource?.Cancel();

            var request = new MarineSsoRequest
            {
                State = SsoConfig.SsoState.CanCreateAccount
            };
            var widget = m_ssoWidgetFactory(request);
            var customerGuid = m_navigationService.ShowModal<CustomerGuid>(widget);
            if (customerGuid != null)
            {
                IAccount account = null;
                // Any exception from the lookup leaves account null, which sends the user down the
                // new-account path.
                try
                {
                    account = await m_accountService.GetAccountAsync(customerGuid);
                }
                catch (Exception)
                {
                }

                if (account == null)
                {
                    // The placeholder holds only the GUID as a string; the other fields are null
                    // or empty.
                    m_pendingItem.Account = new Service.Account.Account(customerGuid.ToString(),
                        null,
                        string.Empty,
                        new Country("", ""));
                    m_navigationService.Navigate<AddVesselViewModel>(new NavigationArgs(m_pendingItem.Account));
                }
                else
                {
                    m_navigationService.NavigateToDashboard(account);
                }
            }
            else
            {
                // After the modal is dismissed, the attach state is chosen when the list is empty,
                // which restarts the help timer cancelled above.
                lock (m_itemLock)
                {
                    UpdatePageState((NewItems.Any()) ? PageState.DevicesFound : PageState.AttachDevice);
                }
            }
        }

        /// <summary>
        /// Declared async void because it is an event handler. Exceptions are logged here so they
        /// do not escape into the provider that raised the event.
        /// </summary>
        private async void OnProviderItemsChanged(object sender, DetectedItemChangedArgs e)
        {
            try
            {
                await OnDetectedItemsChanged(e.Inserted, e.Removed);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to update detected items.");
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Merges insertions and removals into a copy of the list, matched by Identifier, and
        /// publishes the sorted copy. Items that are processing are never replaced or removed.
        /// Example: the list holds A (processing) and B; inserting A2 with A's identifier and C,
        /// and removing B, leaves A and C. A2 is dropped and B is gone. A replaced or removed item
        /// loses its property handler, so only listed items can change the processing flag.
        /// </summary>
        private async Task OnDetectedItemsChanged(IEnumerable<IDetectedItemModel> inserted,
            IEnumerable<string> removed = null)
        {
            inserted = inserted ?? new List<IDetectedItemModel>();
            removed = removed ?? new List<string>();
            lock (m_itemLock)
            {
                var newItems = NewItems.ToList();
                foreach (var detectedItemModel in inserted)
                {
                    var existingDevice = newItems.FirstOrDefault(x => x.Identifier == detectedItemModel.Identifier);
                    if (existingDevice != null)
                    {
                        if (existingDevice.IsProcessing)
                        {
                            // Skip replacing a device that is currently being processed.
                            continue;
                        }

                        existingDevice.PropertyChanged -= OnItemModelPropertyChanged;
                        newItems.Remove(existingDevice);
                    }

                    // New items take on the current processing state, so they appear disabled
                    // while another item is busy.
                    detectedItemModel.IsEnabled = !m_itemIsProcessing;
                    detectedItemModel.PropertyChanged += OnItemModelPropertyChanged;
                    newItems.Add(detectedItemModel);
                }

                foreach (var identifier in removed)
                {
                    var existingDevice = newItems.FirstOrDefault(x => x.Identifier == identifier);
                    if (existingDevice != null && !existingDevice.IsProcessing)
                    {
                        existingDevice.PropertyChanged -= OnItemModelPropertyChanged;
                        newItems.Remove(existingDevice);
                    }
                }

                // Published sorted by DetectedItemComparer, whatever order the providers
                // delivered.
                newItems.Sort(new DetectedItemComparer());

                NewItems = newItems.AsReadOnly();
            }

            // The page is left alone in the nothing-found state, while sign-in runs, and when this
            // page is not current. In those cases SearchAgain, the sign-in result or returning to
            // the page sets the state later.
            if (m_pageState != PageState.NothingFound && !SignInCommand.IsExecuting)
            {
                if (m_navigationService.CurrentPage != this)
                {
                    return;
                }

                try
                {
                    // Awaits whichever delay task is current at this moment. If a new attach state
                    // or sign-in cancels it, that step already owns the state change, so the
                    // method returns.
                    await m_minimumDelayTask;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation occurring should mean a state change
                    // that we don't need to worry about.
                    return;
                }

                // Checks the list again under the lock because it may have changed during the
                // await. The state changes only when it differs, so the help timer is not
                // restarted without need.
                lock (m_itemLock)
                {
                    if (NewItems.Any() && m_pageState != PageState.DevicesFound)
                    {
                        UpdatePageState(PageState.DevicesFound);
                    }
                    else if (!NewItems.Any() && m_pageState != PageState.AttachDevice)
                    {
                        UpdatePageState(PageState.AttachDevice);
                    }
                }
            }
        }

        /// <summary>
        /// Only IsProcessing changes matter; the processing flag takes the sending item's value,
        /// which also re-enables items when that item finishes.
        /// </summary>
        private void OnItemModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IDetectedItemModel.IsProcessing))
            {
                ItemIsProcessing = ((IDetectedItemModel)sender).IsProcessing;
            }
        }

        /// <summary>
        /// The event argument is the new current page; when it is this page, the pending item is
        /// cleared and the state is chosen from the list.
        /// </summary>
        private void NavigationServiceOnPageChanged(object sender, object e)
        {
            if (e == this)
            {
                m_pendingItem.Reset();
                lock (m_itemLock)
                {
                    UpdatePageState((NewItems.Any()) ? PageState.DevicesFound : PageState.AttachDevice);
                }
            }
        }

        /// <summary>
        /// Waits HelpAlertDelay, then acts only if this page is still current. It shows the found
        /// state when items exist, the nothing-found banner when ShowNothingFound is set, and
        /// otherwise opens the help page. Only cancellation from its own token is absorbed; any
        /// other cancellation is rethrown into the task.
        /// </summary>
        private async Task RunHelpTimerAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(HelpAlertDelay, token);
                if (m_navigationService.CurrentPage != this)
                {
                    return;
                }

                lock (m_itemLock)
                {
                    if (NewItems.Any())
                    {
                        UpdatePageState(PageState.DevicesFound);
                    }
                    else if (ShowNothingFound)
                    {
                        UpdatePageState(PageState.NothingFound);
                    }
                    else
                    {
                        // Reached in the standard and map-update flows, where the Factory sets
                        // ShowNothingFound to false.
                        m_navigationService.Navigate<AddDeviceHelpViewModel>();
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                if (token != e.CancellationToken)
                {
                    throw;
                }

                Logger.Debug("Add device help timer was cancelled.");
            }
        }

        /// <summary>
        /// Makes a single call to the provider, so each instance reports at most one ANT result.
        /// </summary>
        private async Task SearchForAntDeviceAsync(CancellationToken token)
        {
            if (m_antDeviceProvider == null)
            {
                return;
            }

            var result = await m_antDeviceProvider.FindAntDeviceAsync(token);
            switch (result)
            {
                case AntDeviceViewModel antDevice:
                    // Blocks out the found device so the provider does not report it again.
                    m_antDeviceProvider.BlacklistDevice(antDevice.Id);
                    await OnDetectedItemsChanged(new[] { antDevice });
                    break;
                // Unsupported results are listed without blocking them out; any other result type
                // is ignored.
                case UnsupportedDeviceViewModel unsupportedDevice:
                    await OnDetectedItemsChanged(new[] { unsupportedDevice });
                    break;
            }
        }

        /// <summary>
        /// Sets the state first, because the Display properties raised at the end read it. Entering
        /// the attach state cancels the previous timer and delay and creates new ones on a fresh
        /// source. The banner is shown only in the nothing-found state and dismissed otherwise.
        /// Most callers hold m_itemLock, but SearchAgain does not.
        /// </summary>
        private void UpdatePageState(PageState state)
        {
            m_pageState = state;

            if (state == PageState.AttachDevice)
            {
                m_searchCancellationSource?.Cancel();
                m_searchCancellationSource = new CancellationTokenSource();
                m_minimumDelayTask = Task.Delay(UiConstants.MiniumExecutionTimeLong, m_searchCancellationSource.Token);
                // The returned task is kept only in a local, so the timer runs on its own, and its
                // outcome is seen only through its logging.
                var searchTask = RunHelpTimerAsync(m_searchCancellationSource.Token);
            }

            if (state == PageState.NothingFound)
            {
                m_notificationManager.AddNotification(m_nothingFoundNotification);
            }
            else
            {
                m_notificationManager.DismissNotification(m_nothingFoundNotification);
            }

            RaisePropertyChanged(() => DisplayAttachDevice);
            RaisePropertyChanged(() => DisplayDevicesFound);
            RaisePropertyChanged(() => DisplayNothingFound);
        }

        /// <summary>
        /// Ignored unless this page is current. Only the computer-time error is handled: a modal
        /// with a help link is shown, and the app then goes back to the root page.
        /// </summary>
        private void OnDetailsFailedMessage(DeviceDetailsFailedMessage message)
        {
            if (m_navigationService.CurrentPage != this)
            {
                return;
            }
            if (message.ErrorType == ErrorType.ComputerTime)
            {
                Logger.Warn("DeviceDetails failed with ComputerTimeFault");
                var messageViewModel = MessageViewModel.CreateSingleOptionMessage(Resources.IncorrectTimeTitle,
                    Resources.IncorrectTimeBody,
                    Resources.OkButton,
                    Resources.IncorrectTimeLink,
                    () => m_linkProcess.TryStart("https://support.example/faq/incorrect-time", null));
                m_navigationService.ShowModal(messageViewModel);
                m_navigationService.GoBackToRoot();
            }
        }

        #endregion

        /// <summary>
        /// Resolves Owned instances from the container, so the caller owns the lifetime scope
        /// behind each view model. Each method sets the public flags at once, before the page is
        /// shown.
        /// </summary>
        public class Factory
        {
            private readonly IComponentContext m_context;

            public Factory(IComponentContext context)
            {
                if (context == null)
                {
                    throw new ArgumentNullException(nameof(context));
                }

                m_context = context;
            }

            /// <summary>
            /// Standard flow: all providers come from the container, back navigation is off,
            /// sign-in is offered, and when the help timer fires with no items it opens the help
            /// page.
            /// </summary>
            public Owned<DeviceDetectionViewModel> CreateStandardViewModel()
            {
                var owned = m_context.Resolve<Owned<DeviceDetectionViewModel>>();

                owned.Value.CanGoBack = false;
                owned.Value.CanGoBackToRoot = false;
                owned.Value.ShowHelp = true;
                owned.Value.PlugInHeader = Resources.PlugInDeviceOrAntStick;
                owned.Value.ShowSdDescription = false;
                owned.Value.ImagePath = Path.Combine(
                    "pack://application:,,,/Resources/Graphics/",
                    "Express_Plug_Prompt.png");
                owned.Value.ShowSignIn = true;
                owned.Value.ShowNothingFound = false;

                return owned;
            }

            /// <summary>
            /// Map-update flow: builds a standard provider whose view models are bound to the
            /// manifest, and passes null for the ANT, marine device and marine card providers.
            /// Autofac matches the delegate's arguments by type and resolves the remaining
            /// constructor parameters from the container.
            /// </summary>
            public Owned<DeviceDetectionViewModel> CreateDlcViewModel(MapUpdateManifestDetails manifest)
            {
                var dlcViewModelMetaFactory =
                    m_context
                        .Resolve<Func<MapUpdateManifestDetails, IDetailedDeviceInfo, StandardDlcDeviceViewModel>>();

                // Fixes the manifest in place, so the provider receives the one-argument factory
                // it expects.
                Func<IDetailedDeviceInfo, StandardDlcDeviceViewModel> deviceViewModelFactory =
                    device => dlcViewModelMetaFactory(manifest, device);
                var deviceProvider =
                    m_context.Resolve<Func<Func<IDetailedDeviceInfo, StandardDeviceViewModel>, StandardDeviceViewProvider>>()
                        .Invoke(deviceViewModelFactory);

                // Ant and Marine devices do not support Dlc
                AntDeviceViewProvider antDeviceViewProvider = null;
                MarineDeviceViewProvider marineDeviceViewProvider = null;
                var marineCardViewProvider = (MarineCardViewProvider)null;
                var owned =
                    m_context
                        .Resolve<Func<StandardDeviceViewProvider, AntDeviceViewProvider, MarineDeviceViewProvider, MarineCardViewProvider, Owned<DeviceDetectionViewModel>>>()
                        .Invoke(deviceProvider, antDeviceViewProvider, marineDeviceViewProvider, marineCardViewProvider);

                owned.Value.CanGoBack = false;
                owned.Value.CanGoBackToRoot = false;
                owned.Value.ShowHelp = true;
                owned.Value.PlugInHeader = Resources.PlugInDeviceOrAntStick;
                owned.Value.ShowSdDescription = false;
                owned.Value.ImagePath = Path.Combine(
                    "pack://application:,,,/Resources/Graphics/",
                    "Express_Plug_Prompt.png");
                owned.Value.ShowSignIn = false;
                owned.Value.ShowNothingFound = false;
                return owned;
            }

            /// <summary>
            /// Marine flow: the standard, ANT and unsupported providers are passed as null, back
            /// navigation is allowed, and the SD-card prompt is shown. ShowNothingFound makes the
            /// help timer show the banner instead of opening the help page.
            /// </summary>
            public Owned<DeviceDetectionViewModel> CreateMarineViewModel()
            {
                // Marine SD & Insight devices do not support ANT
                AntDeviceViewProvider antDeviceViewProvider = null;

                UnsupportedDeviceViewProvider unsupportedDeviceViewProvider = null;

                StandardDeviceViewProvider standardDeviceViewProvider = null;
                var owned =
                    m_context
                        .Resolve<Func<StandardDeviceViewProvider, AntDeviceViewProvider, UnsupportedDeviceViewProvider, Owned<DeviceDetectionViewModel>>>()
                        .Invoke(standardDeviceViewProvider, antDeviceViewProvider, unsupportedDeviceViewProvider);

                // Each of these two setters raises NavigationConfigurationChanged with the updated
                // values.
                owned.Value.CanGoBack = true;
                owned.Value.CanGoBackToRoot = true;
                owned.Value.ShowHelp = false;
                owned.Value.PlugInHeader = Resources.PlugInSdCard;
                owned.Value.ShowSdDescription = true;
                owned.Value.ImagePath = Path.Combine(
                    "pack://application:,,,/Resources/Graphics/",
                    "Express_Plug_Prompt_SD.png");
                owned.Value.ShowSignIn = false;
                owned.Value.ShowNothingFound = true;

                return owned;
            }
        }
    }
}
