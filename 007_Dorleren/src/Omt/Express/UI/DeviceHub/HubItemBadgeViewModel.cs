namespace Dorleren.Omt.Express.UI.DeviceHub
{
	using System;
	using System.Linq;
	using System.Timers;
	using Dorleren.Omt.Express.Models;
	using Dorleren.Omt.Express.Handlers;
	using Dorleren.Omt.Service.Operation;
	using Dorleren.Omt.Service.Subscription;
	using Dorleren.Omt.Service.Update;
	using Dorleren.Omt.Express.UI.DeviceDashboard;
	using Dorleren.Omt.Express.UI.Navigation;
	using System.Threading.Tasks;
	using System.ServiceModel;
	using Dorleren.Omt.Express.Sync;
    using NLog;

    public class HubItemBadgeViewModel : GalaSoft.MvvmLight.ViewModelBase, IDisposable
	{

        #region Fields

        private readonly INavigationService m_navigationService;
        private readonly ISubscriptionHandler m_subscriptionHandler;
        private readonly SyncNotificationHelper m_syncNotificationHelper;
        private readonly IUpdateChecker m_updateChecker;
        private readonly ActiveDevice m_activeDevice;
        private readonly IOperationService m_operationService;

        private int m_availableUpdatesCount;
        private bool m_isSyncComplete;
        private bool m_isSyncing;
        private ErrorType? m_syncErrorType;

        #endregion

        private BadgeType m_currentBadgeType;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HubItemBadgeViewModel"/> class.
        /// </summary>
        /// <param name="clientDevice">The client device.</param>
        /// <param name="subscriptionHandler">The subscription handler.</param>
        /// <param name="updateService">The update service.</param>
        /// <param name="activeDevice">The active device.</param>
        /// <param name="operationService">The operation service.</param>
        /// <param name="syncNotificationHelper">The sync notification helper.</param>
        /// <param name="updateChecker">The update checker.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <exception cref="ArgumentNullException">
        /// Any of the arguments is null.
        /// </exception>
        public HubItemBadgeViewModel(IClientDevice clientDevice, ISubscriptionHandler subscriptionHandler, IUpdateService updateService,
            ActiveDevice activeDevice, IOperationService operationService, SyncNotificationHelper syncNotificationHelper, IUpdateChecker updateChecker, INavigationService navigationService)
        {
            if (clientDevice == null)
            {
                throw new ArgumentNullException("clientDevice");
            }
            if (subscriptionHandler == null)
            {
                throw new ArgumentNullException("subscriptionHandler");
            }
            if (updateService == null)
            {
                throw new ArgumentNullException("updateService");
            }
            if (activeDevice == null)
            {
                throw new ArgumentNullException("activeDevice");
            }
            if (operationService == null)
            {
                throw new ArgumentNullException("operationService");
            }
            if (syncNotificationHelper == null)
            {
                throw new ArgumentNullException("syncNotificationHelper");
            }
            if (updateChecker == null)
            {
                throw new ArgumentNullException("updateChecker");
            }
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }

            Device = clientDevice;
            m_subscriptionHandler = subscriptionHandler;
            m_activeDevice = activeDevice;
            m_operationService = operationService;
            m_updateChecker = updateChecker;
            m_syncNotificationHelper = syncNotificationHelper;
            m_updateChecker = updateChecker;
            m_navigationService = navigationService;
            // Not awaited: the constructor returns before the update check finishes. Until then
            // the badge shows the default state. A failed update check is caught inside.
            InitializeHubItemBadgeAsync();

            // Attach the event handlers that are interested in updates to status.
            m_navigationService.CurrentPageChanged += NavigationServiceOnCurrentPageChanged;
            // Attached after the initial scan has started. Syncs that are already running are
            // picked up from the operation statuses instead of from these events.
            m_subscriptionHandler.SyncCompleted += SubscriptionHandlerOnSyncCompleted;
            m_subscriptionHandler.SyncStarted += SubscriptionHandlerOnSyncStarted;
        }
        #endregion

        /// <summary>
        /// Disposes event handlers.
        /// </summary>
        public void Dispose()
        {
            // The services' events hold a reference to this instance. Without removing the
            // handlers, it keeps receiving events and stays alive as long as the services do.
            m_navigationService.CurrentPageChanged -= NavigationServiceOnCurrentPageChanged;
            m_subscriptionHandler.SyncCompleted -= SubscriptionHandlerOnSyncCompleted;
            m_subscriptionHandler.SyncStarted -= SubscriptionHandlerOnSyncStarted;
        }
        #region Properties

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private static readonly string ActionsAvailableImage = string.Concat("pack://application:,,,/Resources/Graphics/", "Express_Hub_Icon_Number.png");
        private static readonly string SuccessImage = string.Concat("pack://application:,,,/Resources/Graphics/", "Express_Hub_Icon_Check.png");
        private static readonly string InProgressImage = string.Concat("pack://application:,,,/Resources/Graphics/", "Express_Hub_Icon_Refresh.png");
        private static readonly string WarningImage = string.Concat("pack://application:,,,/Resources/Graphics/", "Express_Hub_Icon_Warning.png");
        private static readonly string ErrorImage = string.Concat("pack://application:,,,/Resources/Graphics/", "Express_Hub_Icon_Error.png");


        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <value>The device.</value>
        public IClientDevice Device { get; private set; }

        /// <summary>
        /// Gets the image source for the badge.
        /// </summary>
        public string BadgeImageSource
        {
            get
            {
                switch (CurrentBadgeState)
                {
                    case BadgeState.ActionsAvailable:
                        return ActionsAvailableImage;
                    case BadgeState.Success:
                        return SuccessImage;
                    case BadgeState.InProgress:
                        return InProgressImage;
                    case BadgeState.Warning:
                        return WarningImage;
                    case BadgeState.Error:
                        return ErrorImage;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Gets the number of updates.
        /// </summary>
        public int AvailableUpdatesCount
        {
            get { return m_availableUpdatesCount; }
            private set
            {
                Set(() => AvailableUpdatesCount, ref m_availableUpdatesCount, value);
                // An empty name notifies every property, so derived ones such as BadgeImageSource,
                // ShowUpdateCount and ToolTip refresh too. Set only raises for this property.
                RaisePropertyChanged(String.Empty);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [show update count].
        /// </summary>
        public bool ShowUpdateCount
        {
            get
            {
                // The count is hidden while a sync is running or its result is shown, even when
                // updates are pending.
                return AvailableUpdatesCount > 0
                    && CurrentBadgeState == BadgeState.ActionsAvailable;
            }
        }

        /// <summary>
        /// Gets the state of the badge.
        /// </summary>
        public BadgeState CurrentBadgeState
        {
            get
            {
                if (IsSyncing)
                {
                    return BadgeState.InProgress;
                }

                if (IsSyncComplete)
                {
                    // If the synced device is the active one and its dashboard is open, clear the sync badge
                    if (m_activeDevice.Device?.UnitId == SyncCompletedUnitId && m_navigationService.CurrentPage is DeviceDashboardViewModel)
                    {
                        // Each of these setters raises a change for all properties, so bindings
                        // re-read this getter and now get the value returned below.
                        IsSyncComplete = false;
                        // Reset together with the flag and the error, so a later completion starts
                        // from a cleared state.
                        SyncCompletedUnitId = 0;
                        SyncErrorType = null;
                        return AvailableOrIdle;
                    }

                    if(SyncErrorType != null)
                    {
                        // Other error values fall through and show as Success.
                        switch (SyncErrorType)
                        {
                            case ErrorType.FatalError:
                                return BadgeState.Error;
                            case ErrorType.DeviceUnplugged:
                            case ErrorType.AccessDenied:
                                return BadgeState.Warning;
                        }
                    }
                    return BadgeState.Success;
                }

                return AvailableOrIdle;
            }
        }

        /// <summary>
        /// Gets the type of the current badge.
        /// </summary>
        public BadgeType CurrentBadgeType
        {
            get { return m_currentBadgeType; }
            private set
            {
                Set(() => CurrentBadgeType, ref m_currentBadgeType, value);
                // Forces ToolTip to re-read, because it depends on the badge type.
                RaisePropertyChanged(String.Empty);
            }
        }

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        public string ToolTip
        {
            get
            {
                switch (CurrentBadgeState)
                {
                    case BadgeState.ActionsAvailable:
                        return Properties.Resources.UpdatesAvailableHeader;
                    case BadgeState.Success:
                        // Success, InProgress and Error give text only for a Sync badge. With
                        // BadgeType.None the tooltip is null.
                        switch(m_currentBadgeType)
                        {
                            case BadgeType.Sync:
                                return Properties.Resources.SyncComplete;

                            default:
                                break;
                        }
                        
                        break;
                    case BadgeState.InProgress:
                        switch (m_currentBadgeType)
                        {
                            case BadgeType.Sync:
                                return Properties.Resources.Syncing;

                            default:
                                break;
                        }
                        break;

                    case BadgeState.Warning:

                        // Given for any badge type, because Warning comes only from a sync error.
                        return Properties.Resources.PartialSyncToolTip;

                    case BadgeState.Error:
                        switch (m_currentBadgeType)
                        {
                            case BadgeType.Sync:
                                return Properties.Resources.SyncFailed;

                            default:
                                break;
                        }
                        break;

                    default:
                        return null;
                }

                return null;
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Gets the state of the available updates or idle.
        /// </summary>
        private BadgeState AvailableOrIdle
        {
            get
            {
                // Only show idle if AvailableUpdateCount == 0
                if (AvailableUpdatesCount <= 0)
                {
                    return BadgeState.Idle;
                }

                return BadgeState.ActionsAvailable;
            }
        }

        /// <summary>
        /// Gets or sets the sync error type.
        /// </summary>
        private ErrorType? SyncErrorType
        {
            get { return m_syncErrorType; }
            set
            {
                Set(() => SyncErrorType, ref m_syncErrorType, value);
                RaisePropertyChanged(String.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sync complete.
        /// </summary>
        private bool IsSyncComplete
        {
            get { return m_isSyncComplete; }
            set
            {
                Set(() => IsSyncComplete, ref m_isSyncComplete, value);
                // If the sync is complete, the device is no longer syncing.
                if (value) IsSyncing = false;
                RaisePropertyChanged(String.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is syncing].
        /// </summary>
        private bool IsSyncing
        {
            get { return m_isSyncing; }
            set
            {
                Set(() => IsSyncing, ref m_isSyncing, value);
                // If the sync is started, the sync has not completed.
                if (value) IsSyncComplete = false;
                RaisePropertyChanged(String.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the sync completed unit id.
        /// </summary>
        private long SyncCompletedUnitId { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Initializes the HubItemBadge. Checks for pending subscription downloads and then updates the notification badge.
        /// </summary>
        /// <returns>The task for intializing the HubItemBadge.</returns>
        private async Task InitializeHubItemBadgeAsync()
        {
            await CheckForUpdatesAsync();

            // Read for every device, including those without update support, from whatever count
            // the helper holds.
            AvailableUpdatesCount = m_syncNotificationHelper.GetAvailableUpdates(Device.UnitId);
            var statusForAllOperations = m_operationService.GetAllOperationStatuses();

            CurrentBadgeType = BadgeType.None;

            // A null status collection, or null Statuses, is treated as no running operations.
            foreach (var status in statusForAllOperations?.Statuses ?? Enumerable.Empty<Service.Operation.Progress.IOperationStatus>())
            {
                //If the app is currently doing an automatic sync when they first launch the app, set the hub item badge to in-progress right away.
                if (status.Token.UnitId == Device.UnitId
                    && (status.Type == OperationType.SyncDownload || status.Type == OperationType.SyncUpload || status.Type == OperationType.SyncTrueUp && status.IsAutomatic) )
                {
                    if (status.Type == OperationType.SyncDownload || status.Type == OperationType.SyncUpload ||
                        status.Type == OperationType.SyncTrueUp)
                    {
                        CurrentBadgeType = BadgeType.Sync;
                        IsSyncing = true;
                    }
                    // Only the first matching operation for this device is used.
                    break;
                }
            }
        }

        private void RefreshAvailableUpdates()
        {
            // No reason to check for updates for legacy devices
            if (!Device.Capabilities.SupportsUpdates)
            {
                return;
            }

            // Reads the count stored by SetAvailableUpdates. No service call is made here.
            AvailableUpdatesCount = m_syncNotificationHelper.GetAvailableUpdates(Device.UnitId);
        }

        private async Task CheckForUpdatesAsync()
        {
            if (!Device.Capabilities.SupportsUpdates)
            {
                return;
            }

            try
            {
                // Cached results are allowed, so this check may not reach the update service.
                var request = new UpdateCheckRequest(Device, Service.Utility.RequestCacheLevel.AllowCache, true);
                // A fresh token that is never cancelled, so the check runs to completion or
                // failure.
                var result = await m_updateChecker.CheckForUpdatesAsync(request, new System.Threading.CancellationToken());
                m_syncNotificationHelper.SetAvailableUpdates(Device, result);

                RefreshAvailableUpdates();
            }
            catch (Exception ex)
            {
                // Any failure of the check (a WCF fault, no network, a timeout) is logged and swallowed. The badge keeps
                // the count the helper already held.
                Logger.Warn(string.Format("Failed initial update check for device {0}", Device.UnitId), ex);
            }
        }

        /// <summary>
        /// Handles the SyncCompleted event of the SubscriptionHandler.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="syncCompletedEventArgs">The <see cref="SyncCompletedEventArgs" /> instance containing the event data.</param>
        private void SubscriptionHandlerOnSyncCompleted(object sender, SyncCompletedEventArgs syncCompletedEventArgs)
        {
            // Events are raised for every device, so those for other units are ignored.
            if (Device.UnitId != syncCompletedEventArgs.UnitId)
            {
                return;
            }

            // SyncErrorType is set last, so its notification re-reads the state with both the unit
            // id and the error in place.
            IsSyncComplete = true;
            SyncCompletedUnitId = syncCompletedEventArgs.UnitId;
            SyncErrorType = syncCompletedEventArgs.ErrorType;
        }

        /// <summary>
        /// Handles the SyncStarted event of the SubscriptionHandler.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="syncStartedEventArgs">The <see cref="SyncStartedEventArgs" /> instance containing the event data.</param>
        private void SubscriptionHandlerOnSyncStarted(object sender, SyncStartedEventArgs syncStartedEventArgs)
        {
            //If this event wasn't for this device, don't change anything
            if (Device.UnitId != syncStartedEventArgs.UnitId)
            {
                return;
            }

            CurrentBadgeType = BadgeType.Sync;
            IsSyncing = true;
        }

        /// <summary>
        /// Handles the current page changed event on the navigation service and will refresh the available updates
        /// when the hub page is displayed so the info will generally be up to date. Also triggers on the device
        /// dashboard changing so the badges properly clear out when items are updated.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="o">The new current page.</param>
        private void NavigationServiceOnCurrentPageChanged(object sender, object o)
        {
            // The hub page refreshes the count from the helper's stored value.
            if (o is DeviceHubViewModel)
            {
                RefreshAvailableUpdates();
            }
            else if (o is DeviceDashboardViewModel)
            {
                // An empty name makes bindings re-read CurrentBadgeState, whose getter clears a
                // finished-sync badge for the active device now that its dashboard is shown.
                RaisePropertyChanged(String.Empty);
            }
        }
        #endregion
    }
}
