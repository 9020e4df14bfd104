/*
 * Builds the view model for one purchased DLC item or safety-camera subscription on the device
 * management screen, turning the supplied details into display text and one command. The
 * constructor takes exactly one of two product-detail objects, and its subscription status decides
 * whether the command downloads or renews. Download runs a fixed series of gates: clear old
 * banners, check whether the product is a traffic unlock, check that install details exist, check
 * the device connection and get EULA acceptance. It then either installs safety-camera regions
 * through the DLC service or opens the web install wizard. The outcome is reported through
 * notification banners that share one key, so each new download attempt clears the previous
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Updates.WebInstall;
using Dorleren.Omt.Express.UI.WhiteLabelCheckout;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Dlc.SafetyCamera;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Utility;
using Dorleren.Omt.Service.WhiteLabelCheckout;
using GalaSoft.MvvmLight;
using Networking.Omt.Dto.DlcService;
using Networking.Omt.Dto.ShopService;
using NLog;
using ICountry = Dorleren.Omt.Express.UI.WhiteLabelCheckout.ICountry;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public class PurchasedDlcItemViewModel : ViewModelBase, IDlcItem
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IClientDevice _device;
        private readonly IDeviceService _deviceService;
        private readonly INavigationService _navigationService;
        private readonly IDlcService _dlcService;
        private readonly IEulaServiceAgent _eulaAgent;
        private readonly INotificationManager _notificationManager;
        private readonly Func<ICountry, DlcType, string, Owned<DlcPurchaseOptionsViewModel>> _dlcPurchaseOptionsVmFactory;
        private readonly Func<WebInstallWizardRequest, Owned<WebInstallIntroViewModel>> _installIntroFactory;
        private readonly Func<string, TrafficSubscriptionUnlocksViewModel> _trafficUnlocksFactory;

        private readonly ProductDetails _dlcDetails;
        private readonly SafetyCameraSubscriptionDetails _safetyCamDetails;
        private readonly SafetyCameraUpdate _safetyCameraUpdate;
        private readonly FirstPartyDlcDownloadDetails _dlcDownloadDetails;
        private readonly IEnumerable<ISoftwareUpdate> _swUpdates;
        private readonly OperationProgressViewModel.Factory _progressDialogFactory;
        private readonly PricesAndPaymentOptionsViewModel.Factory _pricesAndPaymentOptionsViewModelFactory;

        public string Name { get; }

        public string Status { get; }

        public bool HasDownload { get; }

        public string CommandName { get; }

        public ICommand Command { get; }

        public string ProductPartNumber { get; }

        /// <summary>
        /// Safety-camera details take precedence. The constructor guarantees that exactly one
        /// detail object is non-null, so _dlcDetails is never null when the fallback is read.
        /// </summary>
        public ProductType ProductType =>
            _safetyCamDetails != null
                ? ProductType.Safetycam
                : _dlcDetails.ProductType;

        private bool _isNew;

        public bool IsNew
        {
            get => _isNew;
            set => Set(() => IsNew, ref _isNew, value);
        }

        public
            PurchasedDlcItemViewModel(
                IClientDevice device,
                IDeviceService deviceService,
                INavigationService navigationService,
                IDlcService dlcService,
                IEulaServiceAgent eulaAgent,
                INotificationManager notificationManager,
                Func<ICountry, DlcType, string, Owned<DlcPurchaseOptionsViewModel>> dlcPurchaseOptionsVmFactory,
                Func<WebInstallWizardRequest, Owned<WebInstallIntroViewModel>> installIntroFactory,
                Func<string, TrafficSubscriptionUnlocksViewModel> trafficUnlocksFactory,
                SafetyCameraSubscriptionDetails safetyCamDetails,
                SafetyCameraUpdate safetyCameraUpdate,
                ProductDetails dlcDetails,
                FirstPartyDlcDownloadDetails dlcDownloadDetails,
                IEnumerable<ISoftwareUpdate> swUpdates,
                OperationProgressViewModel.Factory progressDialogFactory,
                PricesAndPaymentOptionsViewModel.Factory pricesAndPaymentOptionsViewModelFactory)
        {
            // Throws unless exactly one detail object is given. With both null, true ^ true is
            // false, so the check throws. With both set, false ^ false is also false and it
            // throws. Only one null and one non-null yields true and passes.
            if (!(safetyCamDetails == null ^ dlcDetails == null))
            {
                throw new ArgumentException("Either safetyCamDetails or dlcDetails must be nonnull");
            }

            _device = device ?? throw new ArgumentNullException(nameof(device));
            _deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            _navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            _dlcService = dlcService ?? throw new ArgumentNullException(nameof(dlcService));
            _eulaAgent = eulaAgent ?? throw new ArgumentNullException(nameof(eulaAgent));
            _notificationManager = notificationManager ??
                                   throw new ArgumentNullException(nameof(notificationManager));
            _dlcPurchaseOptionsVmFactory = dlcPurchaseOptionsVmFactory ??
                                           throw new ArgumentNullException(nameof(dlcPurchaseOptionsVmFactory));
            _installIntroFactory = installIntroFactory ?? throw new ArgumentNullException(nameof(installIntroFactory));
            _trafficUnlocksFactory =
                trafficUnlocksFactory ?? throw new ArgumentNullException(nameof(trafficUnlocksFactory));
            // The safety-camera update, download details and software updates may be null, and
            // DownloadAsync checks for null before using each of them.
            _safetyCamDetails = safetyCamDetails;
            _safetyCameraUpdate = safetyCameraUpdate;
            _dlcDetails = dlcDetails;
            _dlcDownloadDetails = dlcDownloadDetails;
            _swUpdates = swUpdates;
            _progressDialogFactory = progressDialogFactory ?? throw new ArgumentNullException(nameof(progressDialogFactory));
            _pricesAndPaymentOptionsViewModelFactory = pricesAndPaymentOptionsViewModelFactory;

            Name = safetyCamDetails?.ProductDetails.Name ?? _dlcDetails?.Name;
            ProductPartNumber = safetyCamDetails?.ProductDetails.PartNumber ?? _dlcDetails?.PartNumber;

            // A plain DLC has no subscription, so a null safety-camera detail maps to NotFound. A
            // status that matches neither case leaves Status, CommandName and Command null and
            // HasDownload false.
            switch (safetyCamDetails?.Status ?? SubscriptionStatus.NotFound)
            {
                case SubscriptionStatus.NotFound:
                    // A traffic-unlock mount product shows no status and no download flag. It
                    // still gets DownloadAsync as its command, which routes it to the unlocks
                    // modal.
                    if (_dlcDetails?.ProductType == ProductType.OSM_MOUNT)
                    {
                        Status = string.Empty;
                        HasDownload = false;
                    }
                    else
                    {
                        // Only a safety-camera item that carries an expiration date gets expiry
                        // text. Plain DLC items get an empty status.
                        Status = safetyCamDetails?.ExpirationDateTimeUtc != null
                            ? string.Format(Resources.ExpiresWithDate,
                                safetyCamDetails.ExpirationDateTimeUtc.Value.ToShortDateString())
                            : string.Empty;
                        HasDownload = true;
                    }

                    CommandName = string.Empty;
                    Command = new AsyncCommand(DownloadAsync);
                    break;
                case SubscriptionStatus.Expired:
                    Status = Resources.Expired;
                    // A trial subscription gets no button caption, but its command is still bound
                    // to renewal.
                    CommandName = safetyCamDetails?.ProductDetails.IsTrial == true ? string.Empty : Resources.Renew;
                    Command = new AsyncCommand(OnRenewAsync);
                    break;
            }
        }

        /// <summary>
        /// Each gate that fails returns early, and only some failures raise a banner. The
        /// traffic-unlock branch runs before the detail and connection checks, so it needs neither
        /// install details nor a connected device.
        /// </summary>
        public async Task DownloadAsync(CancellationToken token)
        {
            // Uses the same key as the success and failure banners below, so the result of an
            // earlier attempt is cleared before this one starts.
            _notificationManager.ClearNotifications("Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.ManageDeviceNotifications");
            Logger.Info($"Starting DLC install for {Name} - {ProductPartNumber} - {ProductType}");
            
            if (_dlcDetails?.ProductType == ProductType.OSM_MOUNT)
            {
                Logger.Info("Showing Traffic Unlocks modal.");
                _navigationService.ShowModal(_trafficUnlocksFactory(ProductPartNumber));
                return;
            }

            if (_safetyCameraUpdate == null && _dlcDownloadDetails == null)
            {
                Logger.Error("Failed to install DLC. Safety camera and dlc download details not provided.");
                ShowInstallFailure();
                return;
            }

            // The not-connected modal appears only when the device is not ready, because &&
            // short-circuits. If that modal returns true, the install continues even though the
            // device was not ready.
            if (!await _device.IsCommunicationReadyAsync(_deviceService) &&
                !_navigationService.ShowModal<NotConnectedViewModel>(true))
            {
                Logger.Error("Failed to install DLC. Device is not connected.");
                return;
            }

            // Gathers EULA links from all three optional sources, and a null source contributes
            // nothing. The download details hold strings that are parsed into Uri, which throws on
            // a malformed value.
            var eulaUris = new List<Uri>();
            eulaUris.AddRange(_safetyCameraUpdate?.EulaUrls ?? Enumerable.Empty<Uri>());
            eulaUris.AddRange(_dlcDownloadDetails?.EulaUrls?.Select(x => new Uri(x)) ?? Enumerable.Empty<Uri>());
            eulaUris.AddRange(_swUpdates?.SelectMany(x => x.EulaUrls) ?? Enumerable.Empty<Uri>());
            if (!_eulaAgent.AcceptNewEulas(eulaUris))
            {
                Logger.Error("Failed to install DLC. User did not accept all EULAs.");
                return;
            }

            // When both a safety-camera update and first-party download details are present, only
            // the safety-camera install runs.
            if (_safetyCameraUpdate != null)
            {
                await StartSafetyCameraInstallAsync();
            }
            else if (_dlcDownloadDetails != null)
            {
                // Launch First-party Dlc install wizard
                var request = new WebInstallWizardRequest
                {
                    ContentName = Name,
                    FirstPartyDlcDetails = _dlcDownloadDetails,
                    Device = _device,
                    SoftwareUpdates = _swUpdates,
                    ProductType = ProductType
                };
                // This path hands control to the wizard and raises no banner from this class.
                _navigationService.Navigate(_installIntroFactory(request));
            }
        }

        /// <summary>
        /// Starts the install, shows a progress dialog that tracks its completion task, then
        /// acknowledges the operation and requests fresh safety-camera updates. An exception
        /// anywhere in these steps produces the failure banner. The success banner appears only
        /// when the try block finishes without returning early.
        /// </summary>
        private async Task StartSafetyCameraInstallAsync()
        {
            try
            {
                // Reinstall regions come first, then update regions, and both are sent in a single
                // install request.
                var safetyRegionDetails = _safetyCameraUpdate?.RegionReinstalls.Concat(_safetyCameraUpdate.RegionUpdates) ?? Enumerable.Empty<SafetyCameraRegion>();

                var response = _dlcService.StartDlcInstall(new InstallDlcRequest
                {
                    Device = _device.Device,
                    SafetyCameraRegions = safetyRegionDetails.ToList(),
                    AllowInternal = true,
                    Locale = LocaleHelper.GetDorlerenLocale(false)
                });

                // The completion task is created before the dialog opens so the dialog can track
                // the same task that is awaited below.
                var operationTask = _dlcService.WhenCompleteAsync(new OperationsRequest(response.Token));

                var progressVm = _progressDialogFactory(new[] { operationTask }, Resources.Installing, Resources.Install);
                // A false result from the dialog shows the failure banner and returns without
                // awaiting the operation or acknowledging it.
                if (!_navigationService.ShowModal(progressVm, false))
                {
                    ShowInstallFailure();
                    return;
                }

                await operationTask;
                // The acknowledgement reuses the token from the start response, after the
                // operation has completed.
                _dlcService.AcknowledgeOperation(new AcknowledgeRequest(response.Token));
                // The refresh bypasses the cache and is not awaited, so the success banner does
                // not wait for it.
                _ = _dlcService.GetSafetyCameraUpdatesAsync(new GetDlcUpdatesRequest
                {
                    Device = _device.Device,
                    Locale = LocaleHelper.GetDorlerenLocale(false),
                    CacheLevel = RequestCacheLevel.NoCache,
                });
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Unable to download and install safety camera or dlc update");
                ShowInstallFailure();
                return;
            }
            
            ShowInstallSuccess();
        }

        /// <summary>
        /// Renewal needs the same connection gate as download, then a prices modal that returns a
        /// country. A null country means the user backed out, and otherwise the purchase options
        /// open for a safety-camera product.
        /// </summary>
        private async Task OnRenewAsync(CancellationToken token)
        {
            var deviceReady = await _device.IsCommunicationReadyAsync(_deviceService);
            if (!deviceReady && !_navigationService.ShowModal<NotConnectedViewModel>(true))
            {
                return;
            }

            var country = _navigationService.ShowModal(_pricesAndPaymentOptionsViewModelFactory(ProductPartNumber));
            if (country == null)
            {
                return;
            }

            _navigationService.Navigate(_dlcPurchaseOptionsVmFactory(country, DlcType.SafetyCamera, ProductPartNumber));
        }

        /// <summary>
        /// The key matches the one cleared in DownloadAsync.
        /// </summary>
        private void ShowInstallSuccess()
        {
            var banner = NotificationBanner.CreateNotification(
                NotificationType.WorkStatus,
                NotificationDisplayType.Success,
                Resources.InstallationComplete,
                "Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.ManageDeviceNotifications");

            _notificationManager.AddNotification(banner);
        }

        private void ShowInstallFailure()
        {
            var banner = NotificationBanner.CreateNotification(
                NotificationType.WorkStatus,
                NotificationDisplayType.Error,
                Resources.InstallFailedContent,
                "Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.ManageDeviceNotifications");

            _notificationManager.AddNotification(banner);
        }
    }
}
