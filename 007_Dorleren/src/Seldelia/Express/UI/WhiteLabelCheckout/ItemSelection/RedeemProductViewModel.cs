/*
 * Lets the user pick one product to redeem a voucher against, then submits the redemption.
 * Construction starts loading the voucher's products into selectable items, each carrying its part
 * number. The base class tracks selection and enables confirmation once exactly one item is
 * selected. Confirming sends the voucher code, device unit id, part number and customer id to the
 * voucher service. It then navigates according to the voucher type, or shows an error banner and
 * goes back if the request throws.
 */
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Utility;
using Networking;
using Networking.Omt;
using Networking.Omt.Dto.Vouchers;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout.ItemSelection
{
    public class RedeemProductViewModel : SelectionViewModel, INavigateAware
    {
        /// <summary>
        /// Delegate factory: a caller passes only the voucher details, and the container fills in
        /// the remaining constructor arguments.
        /// </summary>
        public delegate RedeemProductViewModel Factory(VoucherCodeDetailsResponse voucherCodeDetails);
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IClientDevice m_device;
        private readonly IVouchers m_vouchers;
        private readonly VoucherCodeDetailsResponse m_voucherCodeDetails;
        private readonly INavigationService m_navigationService;
        private readonly INotificationManager m_notificationManager;
        private readonly ImageManager m_imageManager;
        private readonly IUpdateChecker m_updateChecker;
        private readonly VoucherCodeType m_voucherCodeType;
        private readonly CustomerGuid _customerGuid;

        /// <summary>
        /// Key passed with the failure banner; it is the class's full name followed by
        /// .Notifications.
        /// </summary>
        public static string RedeemProductNotifications = $"{typeof(RedeemProductViewModel).FullName}.Notifications";

        public bool CanGoBack { get { return true; } }
        public bool CanGoBackToRoot { get { return true; } }

        /// <summary>
        /// The accessors ignore handlers, so nothing subscribed here is ever called.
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

        public RedeemProductViewModel(IClientDevice device,
            IVouchers vouchers,
            INavigationService navigationService,
            INotificationManager notificationManager,
            IUpdateChecker updateChecker,
            VoucherCodeDetailsResponse voucherCodeDetails,
            ImageManager imageManager,
            Func<ISelectableItem, Owned<SelectableItemDetailsViewModel>> itemDetailsFactory,
            CustomerGuid customerGuid) : base(navigationService, itemDetailsFactory)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_vouchers = vouchers ?? throw new ArgumentNullException(nameof(vouchers));
            m_voucherCodeDetails = voucherCodeDetails ?? throw new ArgumentNullException(nameof(voucherCodeDetails));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_imageManager = imageManager ?? throw new ArgumentNullException(nameof(imageManager));
            m_updateChecker = updateChecker ?? throw new ArgumentNullException(nameof(updateChecker));
            _customerGuid = customerGuid;
            // One product per redemption; the base constructor already sets the same limit.
            this.SelectionLimit = 1;
            m_voucherCodeType = m_voucherCodeDetails.Type;
            // Loading begins in the constructor. The task is exposed through TaskAdapter together
            // with a short minimum execution time constant.
            this.LoadingTask = new TaskAdapter(this.LoadItems(), UiConstants.MiniumExecutionTimeShort);
        }

        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }

        protected override async Task ConfirmSelection(System.Threading.CancellationToken arg)
        {
            // Only the first selected item counts, and it must be a string-valued item. Otherwise
            // productCode is null and the method returns without doing anything.
            ISelectableItem selectableItemViewModel = SelectableItems.FirstOrDefault(x => x.IsSelected);
            var selectedItem = selectableItemViewModel as SelectableItemViewModel<string>;

            string productCode = selectedItem?.RepresentedItem;
            if (string.IsNullOrWhiteSpace(productCode))
            {
                return;
            }

            try
            {
                var request = new RedeemVoucherCodeRequest(m_voucherCodeDetails.Code, m_device.UnitId, productCode, _customerGuid.ToString());

                await m_vouchers.RedeemVoucherCodeAsync(request);
            }
            catch (Exception e)
            {
                Logger.Error(e, @"Failed to redeem voucher.");

                // The banner is tagged with RedeemProductNotifications. The user is then sent back
                // one page, and the type-specific navigation below is skipped.
                NotificationBanner banner = NotificationBanner.CreateNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Error,
                    Properties.Resources.FailedToRedeem,
                    RedeemProductNotifications,
                    null,
                    NotificationPriorityLevel.Normal);
                m_notificationManager.AddNotification(banner);
                m_navigationService.GoBack();
                return;
            }

            if (m_voucherCodeType == VoucherCodeType.BirdsEye)
            {
                // The stack is unwound to the device management page before the modal is
                // requested.
                m_navigationService.GoBackToType(NavigationArgs.NoAnimate, typeof(DeviceDashboard.DeviceManagement.ManageDeviceViewModel));
                m_navigationService.ShowModal<BirdsEyeRedeemedViewModel>(modalType: ModalType.Generic);
            }
            else if (m_voucherCodeType == VoucherCodeType.OrderAndActivate || m_voucherCodeType == VoucherCodeType.ActivateOnly)
            {
                // Redeeming an activation code, let the user stay on the manager page this VCR was launched from so they can
                // follow the instructions to remove the device from their old account
                m_navigationService.GoBackToType(NavigationArgs.NoAnimate, typeof(DeviceDashboard.DeviceManagement.ManageDeviceViewModel));
            }
            else
            {
                // Maps and other general vouchers.
                var request = new UpdateCheckRequest(m_device, RequestCacheLevel.AllowCache, false, UpdateCheckType.All);
                // The update check finishes before the user leaves the page, and
                // CancellationToken.None means it cannot be cancelled from here.
                await m_updateChecker.CheckForUpdatesAsync(request, CancellationToken.None);
                m_navigationService.GoBackToDashboard();
            }
        }

        private async Task LoadItems()
        {
            var selectableItems = new List<ISelectableItem>();
            // Items are built one at a time, awaiting each image fetch in sequence, and are
            // published together at the end.
            foreach (RedeemableProduct redeemableProduct in m_voucherCodeDetails.Products)
            {
                // A missing or relative URL leaves the Uri null instead of throwing; the TryCreate
                // result is ignored.
                Uri.TryCreate(redeemableProduct.Thumbnail, UriKind.Absolute, out Uri thumbnailUri);
                Uri.TryCreate(redeemableProduct.CoverageImage, UriKind.Absolute, out Uri detailedImageUri);
                Uri defaultThumbnailUri = new Uri(@"pack://application:,,,/Resources/Graphics/" + "Express_Default_Map_Art.png");
                // If no thumbnail image comes back, the bundled default map art is fetched
                // instead; the detailed image has no fallback.
                var thumbnailImage = await m_imageManager.GetImage(thumbnailUri) ?? await m_imageManager.GetImage(defaultThumbnailUri);
                var detailedImage = await m_imageManager.GetImage(detailedImageUri);
                // The part number is the represented value, and a null part number makes the item
                // constructor throw, which faults the loading task. UpdateDisabledStates is passed
                // in so every select toggle re-evaluates which other items are disabled.
                var selectableItemViewModel = new SelectableItemViewModel<string>(redeemableProduct.PartNumber, UpdateDisabledStates)
                {
                    Title = redeemableProduct.Name,
                    Description = redeemableProduct.ShortDescription,
                    Thumbnail = thumbnailImage,
                    DetailedImage = detailedImage
                };
                selectableItems.Add(selectableItemViewModel);
            }

            // Setting the property raises change notification and replaces the empty list created
            // by the base constructor.
            SelectableItems = selectableItems;
        }
    }
}
