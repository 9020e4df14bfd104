/*
 * Decides, for a map about to be bought in white-label checkout, whether the customer already owns
 * an unassociated copy of it. If not, it passes the checkout config straight on. Construction
 * starts the lookup at once: when no matching purchase is found the step completes with the
 * config, and when one is found MessageString is set for the user. ActivateNowCommand then ties
 * that purchase to the device, while BuyAgainCommand completes with the config to continue buying.
 * Activation, successful or not, ends with an update check, an abort of this step and navigation
 * to the device dashboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using GalaSoft.MvvmLight.Command;
using Networking;
using NLog;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class UnassociatedPurchaseViewModel : Completable<WhiteLabelCheckoutConfig>, IModalCompletable<WhiteLabelCheckoutConfig>, ICloseableView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IClientDevice m_device;
        private readonly INavigationService m_navigationService;
        private readonly INotificationManager m_notificationManager;
        private readonly IUpdateChecker m_updateChecker;
        private readonly IWlcHelper m_wlcHelper;
        private readonly WhiteLabelCheckoutConfig m_config;
        /// <summary>
        /// May be null; it is read with ?. below, so a missing guid reaches the helper as a null
        /// string.
        /// </summary>
        private readonly CustomerGuid m_customerGuid;
        private string m_messageString;

        public TaskAdapter LoadTask { get; }

        public string MessageString
        {
            get { return m_messageString; }
            set { Set(() => MessageString, ref m_messageString, value); }
        }

        public ICommand ActivateNowCommand { get; }
        public ICommand BuyAgainCommand { get; }

        #region Implementation of ICloseableView

        public bool CanClose
        {
            get { return true; }
        }

        public event EventHandler<RequestCloseEventArgs> RequestClose;

        #endregion

        public UnassociatedPurchaseViewModel(IClientDevice device, INavigationService navigationService, INotificationManager notificationManager, IUpdateChecker updateChecker, IWlcHelper wlcHelper, WhiteLabelCheckoutConfig config, Optional<CustomerGuid> customerGuid)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }
            if (notificationManager == null)
            {
                throw new ArgumentNullException("notificationManager");
            }
            if (updateChecker == null)
            {
                throw new ArgumentNullException("updateChecker");
            }
            if (wlcHelper == null)
            {
                throw new ArgumentNullException("wlcHelper");
            }
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }
            m_device = device;
            m_navigationService = navigationService;
            m_notificationManager = notificationManager;
            m_updateChecker = updateChecker;
            m_wlcHelper = wlcHelper;
            m_config = config;
            m_customerGuid = customerGuid.Value;

            ActivateNowCommand = new AsyncCommand(ActivateNowAsync);
            BuyAgainCommand = new RelayCommand(() => { OnCompleted(m_config); });

            // The load starts inside the constructor, and TaskAdapter receives it along with a
            // minimum execution time constant.
            var task = LoadAsync();
            LoadTask = new TaskAdapter(task, UiConstants.MiniumExecutionTimeLong);
        }

        private async Task LoadAsync()
        {
            IEnumerable<UnassociatedPurchasedMap> unassociatedPurchasedMap = null;
            try
            {
                unassociatedPurchasedMap = await m_wlcHelper.GetUnassociatedProductsAsync(m_config.Country, m_customerGuid?.ToString());
            }
            catch (Exception e)
            {
                Logger.Error($"Failed to get unassociated map purchases: {e}");
            }
            // Any of these cases skips the prompt: no list, an empty list, or an item already
            // marked purchased.
            if (unassociatedPurchasedMap == null || !unassociatedPurchasedMap.Any() || m_config.PurchasableItem.AlreadyPurchased)
            {
                OnCompleted(m_config);
            }
            else
            {
                // Only a purchase with the same part number counts. For example, a list holding
                // other maps but not this part number reaches the else branch and completes.
                var purchasedMap = unassociatedPurchasedMap.FirstOrDefault(x => x.PartNumber == m_config.PurchasableItem.PartNumber);
                if (purchasedMap != null)
                {
                    // Map name and device model become the first and second arguments of the
                    // resource format string.
                    MessageString = string.Format(Resources.MapUpdateAlreadyPurchasedBody, purchasedMap.MapName, m_device.Model);
                }
                else
                {
                    OnCompleted(m_config);
                }
            }
        }

        private async Task ActivateNowAsync(CancellationToken token)
        {
            // Set only after activation returns without throwing, so the finally block can tell
            // success from failure.
            var activateSuccess = false;
            try
            {
                await m_wlcHelper.ActivateMapAsync(m_config.PurchasableItem, m_customerGuid?.ToString(), m_config.Country, m_device.Device);
                activateSuccess = true;
            }
            catch (Exception e)
            {
                // The user sees a generic server error while the exception detail goes only to the
                // log.
                var message = MessageViewModel.CreateSingleOptionMessage(Resources.MapActivationErrorTitle, Resources.TemporaryServerErrorBody, Resources.OkButton);
                m_navigationService.ShowModal(message, true);
                Logger.Error($"Error associating purchase to unit {m_device.UnitId}. {e}");
            }
            finally
            {
                // This block runs after success and failure alike, so both paths refresh updates
                // and return to the dashboard.
                if (activateSuccess)
                {
                    var notificationBanner = NotificationBanner.CreateDeviceNotification(NotificationType.WorkStatus, NotificationDisplayType.Success, Resources.WlcPurchaseActivated, m_device.UnitId);
                    m_notificationManager.AddNotification(notificationBanner);
                }
                // AllowCache lets the check use cached results.
                var updateRequest = new UpdateCheckRequest(m_device, Service.Utility.RequestCacheLevel.AllowCache, false);
                await m_updateChecker.CheckForUpdatesAsync(updateRequest, token);
                // The step is aborted rather than completed with the config, whether or not
                // activation succeeded.
                OnAborted();
                m_navigationService.NavigateToDashboard(m_device, new NavigationArgs(false));
            }
        }

        public void OnClose()
        {
        }
    }
}
