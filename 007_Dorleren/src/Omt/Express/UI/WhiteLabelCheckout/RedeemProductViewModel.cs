/*
 * Lets the user pick one of the products offered by a voucher code and redeems it for the current
 * device. Selecting a product starts RedeemProductAsync, wrapped in a TaskAdapter exposed as
 * RedeemTask. The flow signs the user in first when no customer Guid is held, then sends the
 * redeem request. On failure it shows an error banner and goes back; on success it runs a fresh
 * update check and returns to the dashboard. A Guid gained by signing in stays in the field for
 * later selections.
 */
using System;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Service.Utility;
using Networking;
using Networking.Omt;
using RedeemVoucherCodeRequest = Networking.Omt.Dto.Vouchers.RedeemVoucherCodeRequest;
using RedeemableProduct = Networking.Omt.Dto.Vouchers.RedeemableProduct;
using VoucherCodeDetailsResponse = Networking.Omt.Dto.Vouchers.VoucherCodeDetailsResponse;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NLog;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class RedeemProductViewModel : ViewModelBase, INavigateAware
    {
        public static string RedeemProductNotifications = typeof(RedeemProductViewModel).FullName + ".Notifications";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IClientDevice m_device;
        private readonly IVouchers m_vouchers;
        private readonly VoucherCodeDetailsResponse m_voucherCodeDetails;
        private readonly Func<SsoConfig, ITSsoWidgetViewModel> m_ssoWidgetFactory;
        private readonly INavigationService m_navigationService;
        private readonly IDeviceRepository m_deviceRepository;
        private readonly INotificationManager m_notificationManager;
        private readonly IUpdateChecker m_updateChecker;
        private TaskAdapter m_redeemTask;
        private CustomerGuid m_customerGuid;

        /// <summary>
        /// Navigation configuration never changes here, so subscriptions are accepted and dropped
        /// and the event is never raised.
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        public bool CanGoBack => true;
        public bool CanGoBackToRoot => true;

        /// <summary>
        /// Every service dependency is required; customerGuid.Value is read directly, and
        /// RedeemProductAsync treats a null value as not signed in.
        /// </summary>
        public RedeemProductViewModel(IClientDevice device, IVouchers vouchers, Func<SsoConfig, ITSsoWidgetViewModel> ssoWidgetFactory, INavigationService navigationService, IDeviceRepository deviceRepo, INotificationManager notificationManager, IUpdateChecker updateChecker, VoucherCodeDetailsResponse voucherCodeDetails, Optional<CustomerGuid> customerGuid)
        {
            this.m_device = device ?? throw new ArgumentNullException(nameof(device));
            this.m_vouchers = vouchers ?? throw new ArgumentNullException(nameof(vouchers));
            this.m_voucherCodeDetails = voucherCodeDetails ?? throw new ArgumentNullException(nameof(voucherCodeDetails));
            this.m_ssoWidgetFactory = ssoWidgetFactory ?? throw new ArgumentNullException(nameof(ssoWidgetFactory));
            this.m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            this.m_deviceRepository = deviceRepo ?? throw new ArgumentNullException(nameof(deviceRepo));
            this.m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            this.m_updateChecker = updateChecker ?? throw new ArgumentNullException(nameof(updateChecker));
            this.m_customerGuid = customerGuid.Value;
            // Products come straight from the voucher details response, in the order that response
            // lists them.
            this.RedeemableProducts = m_voucherCodeDetails.Products;

            this.SelectProductCommand = new RelayCommand<RedeemableProduct>(this.SelectProduct);
        }

        /// <summary>
        /// Leaving is always allowed, even while a redemption is running.
        /// </summary>
        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }

        public System.Collections.Generic.List<RedeemableProduct> RedeemableProducts
        {
            get;
        }

        public System.Windows.Input.ICommand SelectProductCommand
        {
            get;
        }

        public TaskAdapter RedeemTask
        {
            get => m_redeemTask;
            // Set raises a property change, so the view can bind to whichever task is current.
            set => Set(ref m_redeemTask, value);
        }

        private void SelectProduct(RedeemableProduct redeemableProduct)
        {
            // Each selection replaces RedeemTask with a new adapter, using
            // UiConstants.MiniumExecutionTimeShort as the adapter's minimum time.
            RedeemTask = new TaskAdapter(this.RedeemProductAsync(redeemableProduct), UiConstants.MiniumExecutionTimeShort);
        }

        private async Task RedeemProductAsync(RedeemableProduct redeemableProduct)
        {
            // If the user isn't logged in or they just started the authorization process and haven't finished it, they will need to sign into MyDorleren
            if (m_customerGuid == null)
            {
                SsoConfig config = new SsoConfig(SsoConfig.SsoState.CanCreateAccount, SsoConfig.SsoClient.ExpressWlc, SsoConfig.SsoInstructions.SignInToContinue, unitId: new UnitId(m_device.UnitId));

                var view = this.m_ssoWidgetFactory.Invoke(config);
                // A null result from the modal ends the redemption with no message and no request.
                var tServiceData = this.m_navigationService.ShowModal(view, true, ModalType.Generic);
                if (tServiceData == null)
                {
                    return;
                }

                // The Guid is kept in the field, so a later selection skips sign-in; the device is
                // then saved through the repository.
                m_customerGuid = tServiceData;
                await m_deviceRepository.UpdateDeviceAsync(this.m_device);
            }

            try
            {
                // The customer Guid is sent in string form together with the voucher code, unit id
                // and chosen part number.
                var request = new RedeemVoucherCodeRequest(m_voucherCodeDetails.Code, this.m_device.UnitId, redeemableProduct.PartNumber, m_customerGuid.ToString());

                await m_vouchers.RedeemVoucherCodeAsync(request);
            }
            catch (Exception exception)
            {
                // Any failure shows an error banner under this view model's notification key and
                // navigates back one step, skipping the update check.
                Logger.ErrorException("Failed to redeem voucher.", exception);
                var notification = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error, Resources.FailedToRedeem, RedeemProductNotifications);
                m_notificationManager.AddNotification(notification);
                m_navigationService.GoBack();
                return;
            }

            // NoCache makes the update check fetch fresh data instead of cached results;
            // navigation then returns to the dashboard without animation.
            var updateCheckRequest = new UpdateCheckRequest(m_device, RequestCacheLevel.NoCache, false, UpdateCheckType.All);
            await m_updateChecker.CheckForUpdatesAsync(updateCheckRequest, System.Threading.CancellationToken.None);
            m_navigationService.GoBackToType(NavigationArgs.NoAnimate, typeof(DashboardViewModel));
        }
    }
}
