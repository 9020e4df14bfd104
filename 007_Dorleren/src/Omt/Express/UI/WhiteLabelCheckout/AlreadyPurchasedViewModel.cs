/*
 * Decides whether a checkout can go on or must stop because the customer already owns a
 * conflicting product, and if it must stop, offers to activate that product on the device instead.
 * The constructor starts `LoadAsync` at once. `LoadAsync` either completes the step with the
 * unchanged config or fills in `Title` and `MessageString` for the view. The conflict it finds is
 * kept in `_conflictingProduct`, which `ActivateNowAsync` later reads. `ActivateNowAsync` links
 * that purchase to the device, runs an update check, aborts the step and returns to the dashboard,
 * whether linking worked or not.
 */
using Dorleren.Omt.Express.UI.Util;
using System;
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
using Dorleren.Omt.Express.Wizard;
using GalaSoft.MvvmLight.Command;
using Networking.Omt;
using Networking.Omt.Dto.ShopService;
using NLog;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class AlreadyPurchasedViewModel : Completable<WhiteLabelCheckoutConfig>, IModalCompletable<WhiteLabelCheckoutConfig>, ICloseableView
    {
        public AlreadyPurchasedViewModel(IClientDevice device, INavigationService navigationService, INotificationManager notificationManager, IUpdateChecker updateChecker, WhiteLabelCheckoutConfig config, IShopService shopService)
        {
            _device = device;
            _navigationService = navigationService;
            _notificationManager = notificationManager;
            _updateChecker = updateChecker;
            _config = config;
            _shopService = shopService;

            ActivateNowCommand = new AsyncCommand(ActivateNowAsync);
            // Buying again ignores the conflict and completes the step with the config exactly as
            // it was passed in.
            BuyAgainCommand = new RelayCommand(() => { OnCompleted(_config); });

            // `LoadAsync()` is called here in the constructor, so the server lookup is already
            // running when the view model is built; the adapter only receives the running task.
            LoadTask = new TaskAdapter(LoadAsync(), UiConstants.MiniumExecutionTimeLong);
        }
        
        public TaskAdapter LoadTask { get; }
    
        public string Title
        {
            get { return m_title; }
            private set { Set(() => Title, ref m_title, value); }
        }
    
        public string MessageString
        {
            get { return m_messageString; }
            private set { Set(() => MessageString, ref m_messageString, value); }
        }

        public ProductType ProductType => _config.ProductType;
    
        public ICommand ActivateNowCommand { get; }
        public ICommand BuyAgainCommand { get; }

        private async Task LoadAsync()
        {
            // An item already marked as purchased skips the conflict lookup entirely; only a value
            // equal to true takes this path.
            if(_config.PurchasableItem.AlreadyPurchased == true)
            {
                OnCompleted(_config);
                return;
            }

            try
            {
                ProductDetails[] conflictingProducts = await _shopService.GetCustomerConflictingProductsAsync(_config.PurchasableItem.PartNumber);
                // Only the first conflict is used; an empty array leaves the field null, which
                // completes the step below.
                _conflictingProduct = conflictingProducts.FirstOrDefault();
            }
            catch (Exception exception)
            {
                // The error is logged and swallowed, so `_conflictingProduct` stays null and the
                // flow completes as if there were no conflict.
                Logger.Error($"Failed to get conflicting product purchases: {exception}");
            }

            if(_conflictingProduct != null)
            {
                // The format arguments are the conflicting product's name first and the device
                // model second.
                MessageString = string.Format(Resources.MapUpdateAlreadyPurchasedBody, _conflictingProduct.Name, _device.Model);

                switch (_config.ProductType)
                {
                    // Both traffic product types share one generic title; every other product type
                    // gets the map update title.
                    case ProductType.TrafficSubscription:
                    case ProductType.FutureTrafficSubscription:
                        Title = Resources.AlreadyPurchased;
                        break;
                    default:
                        Title = Resources.MapUpdateAlreadyPurchasedTitle;
                        break;
                }
            }
            else
            {
                OnCompleted(_config);
            }
        }

        private async Task ActivateNowAsync(CancellationToken token)
        {
            bool activateSuccess = false;
            try
            {
                if (_conflictingProduct == null)
                {
                    // This is thrown inside the try, so the catch below turns it into the same
                    // error modal a server failure shows.
                    throw new InvalidOperationException($"{nameof(ActivateNowAsync)} called when {nameof(_conflictingProduct)} is null");
                }
                await _shopService.AssociatePurchaseToUnitAsync(_device.UnitId, _conflictingProduct.PartNumber);
                activateSuccess = true;
            }
            catch (Exception e)
            {
                var message = MessageViewModel.CreateSingleOptionMessage(Resources.MapActivationErrorTitle, 
                    Resources.TemporaryServerErrorBody, Resources.OkButton);
                _navigationService.ShowModal(message, true, ModalType.Generic);
                Logger.Error($"Error associating purchase to unit {_device.UnitId}. {e}");
            }
            finally  
            {
                // The success banner appears only when linking succeeded, but the rest of this
                // finally block runs on both outcomes.
                if(activateSuccess)
                {
                   var notification  = NotificationBanner.CreateDeviceNotification(NotificationType.WorkStatus, NotificationDisplayType.Success, Resources.WlcPurchaseActivated, _device.UnitId);
                   _notificationManager.AddNotification(notification);
                }

               // A no-cache update check runs after every activation attempt, so the dashboard
               // reflects the device's current state.
               var updateCheckRequest = new UpdateCheckRequest(_device, Service.Utility.RequestCacheLevel.NoCache, false, UpdateCheckType.All);
               await _updateChecker.CheckForUpdatesAsync(updateCheckRequest, token);

               // The step is aborted rather than completed, so the checkout does not go on to
               // payment after this screen.
               OnAborted();
               _navigationService.NavigateToDashboard(_device, new NavigationArgs(false));
            }
        }

        public bool CanClose => true;
        /// <summary>
        /// Both accessors discard the handler, so no subscriber is ever stored and this event is
        /// never delivered.
        /// </summary>
        public event EventHandler<RequestCloseEventArgs> RequestClose
        {
            add
            {
                //do nothing
            }
            remove
            {
                //do nothing
            }
        }

        public void OnClose()
        {
            // do nothing
        }
        
        private string m_title = string.Empty;
        private string m_messageString = string.Empty;
        private readonly IClientDevice _device;
        private readonly INavigationService _navigationService;
        private readonly INotificationManager _notificationManager;
        private readonly IUpdateChecker _updateChecker;
        private readonly WhiteLabelCheckoutConfig _config;
        private readonly IShopService _shopService;
        /// <summary>
        /// Written only by `LoadAsync` and read by `ActivateNowAsync`; null means no conflict was
        /// found or the lookup failed.
        /// </summary>
        private ProductDetails _conflictingProduct;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
