/*
 * Drives the dashboard for a connected updatable SD card. It reads the card's device file and asks
 * the SD card update service for an available update and for the installed release. From those
 * answers it sets a PodState, a version, a duration estimate and the check time for the view.
 * Checking and installing share one AsyncLock, so an install never reads a half-finished check.
 * The install path forces sign-in when there is no customer, checks free space on the card, and
 * then opens the notes or purchase page; a disconnect of this card instance returns to the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DeviceManagement;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Express.UI.Updates.Sd;
using Dorleren.Omt.Express.UI.Util;
using Microsoft.Extensions.Logging;
using Nito.AsyncEx;
using Networking;
using Networking.Auth;
using Networking.OAuth;
using Networking.Omt;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.SdCardUpdateService;
using ITicketExchanger = Networking.OAuth.ITicketExchanger;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public class UpdatableSdDashboardViewModel : ViewModelBase, INotificationConsumer, IDisposable, INavigateAware, INavigationListener
    {
        public enum PodState
        {
            CheckingForUpdate,
            UpToDate,
            FreeUpdateAvailable,
            PaidUpdateAvailable
        };

        private readonly ILogger<UpdatableSdDashboardViewModel> _logger;
        /// <summary>
        /// Held for the whole of each update check and each install attempt. Both read or replace
        /// _sdCardUpdate and State, so this keeps an install from acting on a check in progress.
        /// InstallUpdateAsync also takes another dashboard's lock in its sign-in path.
        /// </summary>
        private readonly AsyncLock _checkForUpdatesLock = new AsyncLock();
        private readonly CustomerGuid _customerGuid;
        private readonly ISdCardUpdateService _sdCardUpdateService;
        private readonly UpdatableSdCardRepo _updatableSdCardRepo;
        private readonly IDeviceService _deviceService;
        private readonly ITicketExchanger _ticketExchanger;
        private readonly UpdatableSdMapOptionsViewModel.Factory _updatableSdMapOptionsViewModelFactory;
        private readonly UpdatableSdMapDetailsViewModel.Factory _updatableSdMapDetailsVmFactory;
        private readonly SsoWidgetViewModel.Factory _ssoWidgetFactory;
        private readonly UpdatableSdImportantNotesViewModel.Factory _updatableSdImportantNotesVmFactory;
        private readonly UpdatableSdMapPurchaseViewModel.Factory _updatableSdMapPurchaseVmFactory;
        private readonly IOperationEstimationCalculator _operationEstimationCalc;
        private readonly IAuthManager _authManager;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Latest update response from the service. It is null until a check succeeds, and its
        /// presence enables the update details and install commands.
        /// </summary>
        private SdCardUpdateResponse _sdCardUpdate;
        /// <summary>
        /// Reinstall response, which also supplies InstalledVersion. Its presence enables the map
        /// options command.
        /// </summary>
        private SdCardUpdateResponse _sdCardReinstall;
        private DateTime _lastUpdateCheckTime;
        private PodState _state;
        private Version _purchasableUpdateVersion;
        private Version _installedVersion;
        private TimeSpan? _estimatedUpdateDuration;

        public UpdatableSdDashboardViewModel(ILogger<UpdatableSdDashboardViewModel> logger,
            UpdatableSdCard updatableSdCard,
            Optional<CustomerGuid> customerGuid,
            ISdCardUpdateService sdCardUpdateService,
            IDeviceService deviceService,
            UpdatableSdCardRepo updatableSdCardRepo,
            INavigationService navigationService,
            ITicketExchanger ticketExchanger,
            SsoWidgetViewModel.Factory ssoWidgetFactory,
            UpdatableSdMapOptionsViewModel.Factory updatableSdMapOptionsViewModelFactory,
            UpdatableSdMapDetailsViewModel.Factory updatableSdMapDetailsVmFactory,
            UpdatableSdImportantNotesViewModel.Factory updatableSdImportantNotesVmFactory,
            UpdatableSdMapPurchaseViewModel.Factory updatableSdMapPurchaseVmFactory,
            IOperationEstimationCalculator operationEstimationCalc,
            IAuthManager authManager)
        {
            _logger = logger;
            UpdatableSdCard = updatableSdCard;
            _customerGuid = customerGuid.Value;
            _sdCardUpdateService = sdCardUpdateService;
            _deviceService = deviceService;
            _updatableSdCardRepo = updatableSdCardRepo;
            _navigationService = navigationService;
            _ticketExchanger = ticketExchanger;
            _updatableSdMapOptionsViewModelFactory = updatableSdMapOptionsViewModelFactory;
            _updatableSdMapDetailsVmFactory = updatableSdMapDetailsVmFactory;
            _ssoWidgetFactory = ssoWidgetFactory;
            _updatableSdImportantNotesVmFactory = updatableSdImportantNotesVmFactory;
            _updatableSdMapPurchaseVmFactory = updatableSdMapPurchaseVmFactory;
            _operationEstimationCalc = operationEstimationCalc;
            _authManager = authManager;

            // The command predicates read the response fields, so the options, details and install
            // commands can run only after the matching response has been stored.
            CheckForUpdatesCommand = new AsyncCommand<bool>(CheckForUpdatesAsync);
            MapOptionsCommand = new RelayCommand(MapOptions, () => _sdCardReinstall != null);
            ViewFreeUpdateDetailsCommand = new RelayCommand(ViewFreeUpdateDetails, () => _sdCardUpdate != null);
            InstallUpdateCommand = new AsyncCommand(InstallUpdateAsync, _ => _sdCardUpdate != null);

            // Unsubscribed in Dispose. Until then the repo's event holds a reference to this view
            // model through the handler.
            updatableSdCardRepo.UpdatableSdCardDisconnected += UpdatableSdCardRepo_UpdatableSdCardDisconnected;

            // Starts the first check as a non-user-initiated one when the view model is created.
            CheckForUpdatesCommand.Execute(false);
        }

        public PodState State
        {
            get => _state;
            private set => Set(ref _state, value);
        }

        public Version PurchasableUpdateVersion
        {
            get => _purchasableUpdateVersion;
            private set => Set(ref _purchasableUpdateVersion, value);
        }

        public TimeSpan? EstimatedUpdateDuration
        {
            get => _estimatedUpdateDuration;
            private set => Set(ref _estimatedUpdateDuration, value);
        }

        public Version InstalledVersion
        {
            get => _installedVersion;
            private set => Set(ref _installedVersion, value);
        }

        public DateTime LastUpdateCheckTime
        {
            get => _lastUpdateCheckTime;
            private set => Set(ref _lastUpdateCheckTime, value);
        }

        public UpdatableSdCard UpdatableSdCard { get; }
        public ICommand MapOptionsCommand { get; }
        public ICommand CheckForUpdatesCommand { get; }
        public ICommand ViewFreeUpdateDetailsCommand { get; }
        public ICommand InstallUpdateCommand { get; }

        /// <summary>
        /// Builds a new single-entry list on every read, so this consumer receives only
        /// notifications matching that one filter string.
        /// </summary>
        public IEnumerable<NotificationFilter> NotificationFilters
        {
            get
            {
                return new List<NotificationFilter>()
                {
                    NotificationFilter.CreateFilter("Dorleren.Omt.Express.UI.DeviceDashboard.DashboardNotifications")
                };
            }
        }

        public void Dispose()
        {
            _updatableSdCardRepo.UpdatableSdCardDisconnected -= UpdatableSdCardRepo_UpdatableSdCardDisconnected;
        }

        public Task OnNavigatedToAsync(NavigationDirection direction)
        {
            // Forward navigation to this page starts no check here, because the constructor has
            // already started one.
            if (direction == NavigationDirection.Backward)
            {
                //if the processing modal or confirmation modal is cancelled, we should redo the update
                CheckForUpdatesCommand.Execute(true);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs under the shared lock, so only one check or install proceeds at a time. The
        /// userInitiated flag is passed inverted to both service calls. The update and reinstall
        /// lookups each have their own catch, so a failed reinstall lookup still lets a fetched
        /// update set the state. A missing update response ends in a server error message and a
        /// return to the root page.
        /// </summary>
        private async Task CheckForUpdatesAsync(bool userInitiated, CancellationToken token)
        {
            using (await _checkForUpdatesLock.LockAsync())
            {
                State = PodState.CheckingForUpdate;
                // Started before any network work and awaited in finally. Even a fast check or an
                // early return therefore keeps the CheckingForUpdate state up for at least
                // UiConstants.MiniumExecutionTimeShort.
                Task delayTask = Task.Delay(UiConstants.MiniumExecutionTimeShort);

                try
                {
                    byte[] binBytes = await _updatableSdCardRepo.GetDorlerenDeviceBinAsync(UpdatableSdCard);

                    // Without the device file no check is possible. The method returns after the
                    // minimum delay and leaves State at CheckingForUpdate.
                    if (binBytes == null)
                    {
                        return;
                    }

                    try
                    {
                        // If this call throws, the field keeps the value it held before, which is
                        // null on the first check.
                        _sdCardUpdate = await _sdCardUpdateService.GetUpdateAsync(binBytes, !userInitiated);
                        // Totals the first deliverable option of every file in the first map. A
                        // response with no maps makes Maps[0] throw here after _sdCardUpdate has
                        // already been set. The catch below logs it, EstimatedUpdateDuration stays
                        // unchanged, and the state later becomes UpToDate.
                        long updateSize = _sdCardUpdate.Maps[0].Files
                            .Sum(i => i.DeliverableOptions[0].SizeInBytes);
                        TimeSpan networkEstimation = await _operationEstimationCalc.GetDownloadEstimationAsync(updateSize);
                        double estimatedCopyRate = _operationEstimationCalc.GetEstimatedSdCardCopyRate();
                        // Copy time is the size divided by the rate in bytes per second. For
                        // example, 2,000,000,000 bytes at 20,000,000 per second gives 100 seconds,
                        // which is added to the download estimate.
                        TimeSpan installEstimation = TimeSpan.FromSeconds(updateSize / estimatedCopyRate);

                        EstimatedUpdateDuration = networkEstimation + installEstimation;
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "UpdatableSdDashboardViewModel GetUpdateAsync Failed");
                    }

                    try
                    {
                        _sdCardReinstall = await _sdCardUpdateService.GetReinstallAsync(binBytes , !userInitiated);
                        // Only major and minor are used, so major 12 and minor 3 reads as 12.3. A
                        // reinstall response with no maps throws here and is logged, and
                        // InstalledVersion stays unchanged.
                        InstalledVersion = new Version(_sdCardReinstall.Maps[0].Release.MajorVersion,
                            _sdCardReinstall.Maps[0].Release.MinorVersion);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "UpdatableSdDashboardViewModel GetReinstallAsync Failed");
                    }

                    // Only the update response decides this. A missing reinstall response is
                    // tolerated and just leaves the map options command disabled. The error modal
                    // is shown first, then navigation returns to the root.
                    if (_sdCardUpdate == null)
                    {
                        //we can not install updatable sd card update or re-install. report server error and send the user back to the root page.
                        var messageViewModel = MessageViewModel.CreateSingleOptionMessage(
                            Resources.ServerErrorTitle,
                            Resources.TemporaryServerErrorBody,
                            Resources.OkButton);

                        _navigationService.ShowModal(messageViewModel);
                        _navigationService.GoBackToRoot();
                        return;
                    }
                }
                finally
                {
                    await delayTask;
                }

                // State comes from the first map only. No maps means UpToDate, a map with no
                // purchasable update means a free update, and a purchasable update means a paid
                // one whose version is exposed for display.
                if (_sdCardUpdate.Maps.Length == 0)
                {
                    State = PodState.UpToDate;
                }
                else if (_sdCardUpdate.Maps[0].PurchasableUpdate == null)
                {
                    State = PodState.FreeUpdateAvailable;
                }
                else
                {
                    Release version = _sdCardUpdate.Maps[0].PurchasableUpdate.Release;
                    PurchasableUpdateVersion = new Version(version.MajorVersion, version.MinorVersion);
                    State = PodState.PaidUpdateAvailable;
                }

                // Stamped with local time only when a state was reached. The early returns above
                // leave the previous check time in place.
                LastUpdateCheckTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Hands the stored reinstall response to the options page. The command guard keeps this
        /// from running while that response is null.
        /// </summary>
        private void MapOptions()
        {
            _navigationService.Navigate(_updatableSdMapOptionsViewModelFactory(_sdCardReinstall));
        }

        /// <summary>
        /// Passes InstallUpdateCommand along, so the details page's install button runs this view
        /// model's InstallUpdateAsync.
        /// </summary>
        private void ViewFreeUpdateDetails()
        {
            _navigationService.Navigate(_updatableSdMapDetailsVmFactory(_sdCardUpdate, InstallUpdateCommand));
        }

        /// <summary>
        /// Takes the same lock as the check, so it waits for a running check to finish. Without a
        /// customer it runs the sign-in flow and stops. Otherwise it registers the card and checks
        /// free space against the size that fits the current State. It then opens the important
        /// notes page for a free update or the purchase page for a paid one. In any other state it
        /// does nothing after registration.
        /// </summary>
        private async Task InstallUpdateAsync(CancellationToken token)
        {
            using (await _checkForUpdatesLock.LockAsync())
            {
                if (_sdCardUpdate == null)
                {
                    return;
                }

                // A null customer is treated as signed out. In that case this instance never goes
                // on to install and returns after the sign-in flow, whatever its outcome.
                if (_customerGuid == null)
                {
                    //force sign in
                    var ssoConfig = new SsoConfig(SsoConfig.SsoState.CanCreateAccount, SsoConfig.SsoClient.ExpressWlc);

                    // A null result ends the attempt with no further action; otherwise only the
                    // first ticket is exchanged.
                    var tickets = _navigationService.ShowModal<ServiceTicket[]>(_ssoWidgetFactory(ssoConfig));
                    if (tickets != null)
                    {
                        ITAuth itAuth = await _ticketExchanger.GetITAuthAsync(tickets[0]);

                        _authManager.AddExistingAuth(itAuth);

                        //we may not get the UpdatableSdDashboardViewModel when a user has multiple logins. eg they get prompted to select their logins before the ping request.
                        //in this case we drop the request.
                        UpdatableSdDashboardViewModel newDashboardVm = _navigationService.NavigateToDashboard(UpdatableSdCard, itAuth);
                        if (newDashboardVm != null)
                        {
                            // If the new dashboard's check still holds its lock, this waits until
                            // that check finishes, so the State read below is not taken mid-check.
                            using (await newDashboardVm._checkForUpdatesLock.LockAsync())
                            {
                                // Only a paid update resumes on its own after sign-in. The call is
                                // left unawaited because it needs this same lock, which is
                                // released only when this block ends; the install then goes on by
                                // itself.
                                if (newDashboardVm.State == PodState.PaidUpdateAvailable)
                                {
                                    //don't await
                                    newDashboardVm.InstallUpdateAsync(token);
                                }
                            }
                        }
                    }

                    return;
                }

                try
                {
                    await _sdCardUpdateService.RegisterSdCardAsync(UpdatableSdCard.CardId);
                }
                catch (Exception e)
                {
                    // log and keep moving
                    _logger.LogWarning(e, $"RegisterSdCardAsync Failed. CardId: {UpdatableSdCard.CardId}");
                }

                // If the card has no device or no volume manager, the attempt ends silently with
                // no message to the user.
                IDevice device = _updatableSdCardRepo.GetDevice(UpdatableSdCard);
                IVolumeManager volumeManager = device == null ? null : _deviceService.GetVolumeManager(device);
                if (volumeManager == null)
                {
                    return;
                }

                // Capacity is compared directly with the update size in bytes. For example, a
                // 4,000,000,000-byte update against a capacity of 3,500,000,000 shows the
                // not-enough-space message and stops.
                long capacityBytes = (long) await volumeManager.GetCapacityAsync();
                if (State == PodState.FreeUpdateAvailable)
                {
                    // A free update is measured by the same file total used for the duration
                    // estimate.
                    if (_sdCardUpdate.Maps[0].Files
                            .Sum(i => i.DeliverableOptions[0].SizeInBytes) >
                        capacityBytes)
                    {
                        _navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(
                            Resources.UnableToInstallUpdate,
                            Resources.NotEnoughSpaceOnSdForMap,
                            Resources.CloseButtonText));
                        return;
                    }

                    _navigationService.Navigate(_updatableSdImportantNotesVmFactory(_sdCardUpdate));
                }
                else if (State == PodState.PaidUpdateAvailable)
                {
                    // A paid update is measured by the purchasable update's own size, not by the
                    // file totals used in the free case.
                    if (_sdCardUpdate.Maps[0].PurchasableUpdate.SizeInBytes >
                        capacityBytes)
                    {
                        _navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(
                            Resources.UnableToInstallUpdate,
                            Resources.NotEnoughSpaceOnSdForMap,
                            Resources.CloseButtonText));
                        return;
                    }

                    _navigationService.Navigate(_updatableSdMapPurchaseVmFactory(_sdCardUpdate));
                }
            }
        }

        /// <summary>
        /// Reference equality means only this exact card instance triggers the return to root.
        /// Another dashboard's card, or an equal but separate object, is ignored.
        /// </summary>
        private void UpdatableSdCardRepo_UpdatableSdCardDisconnected(UpdatableSdCard updatableSdCard)
        {
            if (ReferenceEquals(UpdatableSdCard,updatableSdCard))
            {
                _navigationService.GoBackToRoot();
            }
        }

        #region INavigateAware

        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;

        /// <summary>
        /// Back navigation is refused from this page, while a return to the root is allowed.
        /// </summary>
        public bool CanGoBack => false;

        public bool CanGoBackToRoot => true;

        /// <summary>
        /// Never blocks navigation away, in either direction.
        /// </summary>
        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }
        #endregion
    }
}
