/*
 * Lets the user add one detected marine chart card, described by its GMA content, to an account.
 * The add command branches on the account captured at construction. With no account, the chart is
 * parked on the shared PendingItem and the user is sent to the add-vessel page. With an account,
 * the card is registered through a per-customer account service, and the result is shown as a
 * banner or a modal. Registration runs inside a TaskAdapter exposed through RegisterChartTask,
 * while IsProcessing brackets the whole command, and each registration attempt ends on that
 * account's dashboard.
 */
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.AddVessel;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Shared.Locale;
using NLog;
using Networking;
using Networking.Omt;
using Networking.Omt.Dto.MarineAccountService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public class MarineChartViewModel : GalaSoft.MvvmLight.ViewModelBase, IMarineChartViewModel, IDetectedItemModel
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly INavigationService _navigationService;

        private readonly INotificationManager _notificationManager;

        private readonly MarineUtils _marineUtils;

        /// <summary>
        /// Owned factory whose Value builds the items modal used for the failure statuses. Each
        /// modal gets a list of chart tiles, a title, a message and an optional hyperlink.
        /// </summary>
        private readonly Owned<ItemsViewModel.Factory> _itemsModalFactory;

        private readonly PendingItem _pendingItem;
        /// <summary>
        /// The chart being offered. The constructor guarantees that its Gma, Identifier and Name
        /// are non-blank, so only GraphicUrl needs a null check below.
        /// </summary>
        private readonly global::Networking.Omt.Dto.MarineChartService.GmaContent _gmaContent;
        /// <summary>
        /// Both factories build a service bound to one customer. They are called on each
        /// registration with the active account's customer GUID.
        /// </summary>
        private readonly Func<CustomerGuid, IMarineAccountService> _marineAccountServiceFactory;
        private readonly Func<CustomerGuid, IMarineChartService> _marineChartServiceFactory;

        /// <summary>
        /// Snapshot of activeItem.Account taken in the constructor, so later changes to the active
        /// item are not seen here. Null selects the add-vessel path in AddChartAsync.
        /// </summary>
        private IAccount _activeAccount;

        private bool _isEnabled;

        private bool _isProcessing;

        private TaskAdapter _registerChartTask;

        public string Gma => _gmaContent.Gma;
        public string Identifier => _gmaContent.Identifier;
        public string Name => _gmaContent.Name;
        /// <summary>
        /// Null when the content has no graphic URI, otherwise the URI's original string. It is
        /// passed as-is to the chart tile in the failure modals.
        /// </summary>
        public string GraphicUrl => _gmaContent.GraphicUrl?.OriginalString;

        public bool IsEnabled
        {
            get => _isEnabled;
            set => Set(() => IsEnabled, ref _isEnabled, value);
        }

        public bool IsProcessing
        {
            get => _isProcessing;
            private set => Set(() => IsProcessing, ref _isProcessing, value);
        }

        public IAsyncCommand AddCommand { get; }

        /// <summary>
        /// Raises change notification when replaced, so the view can bind to the wrapper of the
        /// running registration. It stays null until the first registration with an account.
        /// </summary>
        public TaskAdapter RegisterChartTask
        {
            get => _registerChartTask;
            private set => Set(() => RegisterChartTask, ref _registerChartTask, value);
        }

        public MarineChartViewModel(
            INavigationService navigationService,
            INotificationManager notificationManager,
            MarineUtils marineUtils,
            Owned<ItemsViewModel.Factory> itemsModalFactory,
            ActiveItem activeItem,
            PendingItem pendingItem,
            global::Networking.Omt.Dto.MarineChartService.GmaContent gmaContent,
            Func<CustomerGuid, IMarineAccountService> marineAccountServiceFactory,
            Func<CustomerGuid, IMarineChartService> marineChartServiceFactory)
        {
            if (navigationService == null)
            {
                throw new ArgumentNullException(nameof(navigationService));
            }

            if (notificationManager == null)
            {
                throw new ArgumentNullException(nameof(notificationManager));
            }

            if (marineUtils == null)
            {
                throw new ArgumentNullException(nameof(marineUtils));
            }

            if (itemsModalFactory == null)
            {
                throw new ArgumentNullException(nameof(itemsModalFactory));
            }

            if (activeItem == null)
            {
                throw new ArgumentNullException(nameof(activeItem));
            }

            if (pendingItem == null)
            {
                throw new ArgumentNullException(nameof(pendingItem));
            }

            if (gmaContent == null)
            {
                throw new ArgumentNullException(nameof(gmaContent));
            }

            // Blank identity fields are rejected here, so every tile and banner built later has a
            // name to show. GraphicUrl is not checked and may be null.
            if (string.IsNullOrWhiteSpace(gmaContent.Gma))
            {
                throw new ArgumentException("gmaContent.Gma cannot be empty");
            }

            if (string.IsNullOrWhiteSpace(gmaContent.Identifier))
            {
                throw new ArgumentException("gmaContent.Identifier cannot be empty");
            }

            if (string.IsNullOrWhiteSpace(gmaContent.Name))
            {
                throw new ArgumentException("gmaContent.Name cannot be empty");
            }

            _navigationService = navigationService;
            _notificationManager = notificationManager;
            _marineUtils = marineUtils;
            _itemsModalFactory = itemsModalFactory;
            _activeAccount = activeItem.Account;
            _pendingItem = pendingItem;
            _gmaContent = gmaContent;
            _marineAccountServiceFactory = marineAccountServiceFactory;
            _marineChartServiceFactory = marineChartServiceFactory;

            // Enabled from the start. Nothing in this class sets it back to false.
            IsEnabled = true;

            AddCommand = new AsyncCommand(AddChartAsync);
        }

        private async Task AddChartAsync(CancellationToken arg)
        {
            try
            {
                // Set before branching and cleared in finally, so the view's busy state resets
                // even if creating the adapter or awaiting its completion throws.
                IsProcessing = true;

                if (_activeAccount == null)
                {
                    // No account yet: the chart is left on the shared PendingItem for the
                    // add-vessel flow, and nothing is sent to the service.
                    _pendingItem.GmaChart = _gmaContent;
                    _navigationService.Navigate<AddVesselViewModel>(null);
                }
                else
                {
                    // The registration task starts here and is wrapped together with
                    // UiConstants.MiniumExecutionTimeLong. Awaiting the adapter's Completion, not
                    // the raw task, keeps IsProcessing true until the adapter reports done.
                    RegisterChartTask = new TaskAdapter(RegisterChartToAccountAsync(), UiConstants.MiniumExecutionTimeLong);
                    await RegisterChartTask.Completion;
                }
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task RegisterChartToAccountAsync()
        {
            try
            {
                // The account holds its customer GUID as text. A malformed value makes the Guid
                // constructor throw FormatException, which lands in the catch below and yields the
                // error banner.
                CustomerGuid customerGuid = new CustomerGuid(new Guid(_activeAccount.CustomerGuid));
                IMarineAccountService accountService = _marineAccountServiceFactory(customerGuid);
                // Only this card's GMA is sent, as a one-element array.
                CardRegistration[] response = await accountService.RegisterCardsToCustomerAsync(new[] { _gmaContent.Gma });
                // The setup check scans every returned entry, whereas the switch below reads only
                // the first one.
                if (response.Any(x => x.StatusCode == RegistrationStatus.RegisteredNeedsNewSetup))
                {
                    try
                    {
                        IMarineChartService marineChartService = _marineChartServiceFactory(customerGuid);
                        // Refetches the customer's charts for the account's locale. A failure here
                        // is logged and swallowed, so the status handling below still runs.
                        await marineChartService.GetChartsForCustomerAsync(LocaleHelper.GetDorlerenLocale(_activeAccount.Country.Locale), false);
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn(ex, "Clearing the charts cache failed, ignoring the failure");
                    }
                }

                // An empty reply makes First throw InvalidOperationException, which is caught
                // below as the generic error. A null first element falls back to UnKnown and so
                // reaches the default banner.
                var statusCode = response.First()?.StatusCode ?? RegistrationStatus.UnKnown;
                switch (statusCode)
                {
                    case RegistrationStatus.RegisteredNeedsNewSetup:
                        {
                            // The success banner formats the chart name into the
                            // DeviceIsNowRegistered resource and is tagged with the account's
                            // marine setup tag.
                            var notification = NotificationBanner.CreateNotification(
                                                                    NotificationType.WorkStatus,
                                                                    NotificationDisplayType.Success,
                                                                    string.Format(Resources.DeviceIsNowRegistered, _gmaContent.Name),
                                                                    MarineUtils.GetMarineSetupTag(_activeAccount.CustomerGuid)
                                                                );
                            _notificationManager.AddNotification(notification);
                        }
                        break;
                    // The failure statuses below open a modal showing the chart, with the
                    // explanation text of their case. Every other status falls through to the
                    // generic error banner.
                    case RegistrationStatus.AlreadyRegistered:
                    case RegistrationStatus.BottomReached:
                        {
                            // One tile built from Name and GraphicUrl. AlreadyRegistered and
                            // BottomReached share the already-registered message resource.
                            var displayChartVM = new DisplayChartViewModel(Name, GraphicUrl);
                            var charts = new List<DisplayChartViewModel> { displayChartVM };
                            var itemsViewModel = _itemsModalFactory.Value(charts, Resources.UnableToRegister, Resources.MarineCardRegistrationFailedAlreadyRegistered, null);
                            _navigationService.ShowModal(itemsViewModel, true);
                        }
                        break;
                    case RegistrationStatus.CartographyNotAssociated:
                        {
                            var displayChartVM = new DisplayChartViewModel(Name, GraphicUrl);
                            var charts = new List<DisplayChartViewModel> { displayChartVM };
                            // Same single-tile layout, but with the general registration-failed
                            // message. No hyperlink is passed.
                            var itemsViewModel = _itemsModalFactory.Value(charts, Resources.UnableToRegister, Resources.MarineCardRegistrationFailed, null);
                            _navigationService.ShowModal(itemsViewModel, true);
                        }
                        break;
                    default:
                        {
                            var notification = NotificationBanner.CreateNotification(
                                                                    NotificationType.WorkStatus,
                                                                    NotificationDisplayType.Error,
                                                                    Resources.RegisterChartError,
                                                                    MarineUtils.GetMarineSetupTag(_activeAccount.CustomerGuid)
                                                                );
                            _notificationManager.AddNotification(notification);
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                // Any exception from GUID parsing, service creation, registration or status
                // handling ends here. It is logged as a warning and gets the same error banner as
                // unlisted statuses.
                Logger.Warn(ex, "Adding chart failed");
                var notification = NotificationBanner.CreateNotification(
                                                        NotificationType.WorkStatus,
                                                        NotificationDisplayType.Error,
                                                        Resources.RegisterChartError,
                                                        MarineUtils.GetMarineSetupTag(_activeAccount.CustomerGuid)
                                                    );
                _notificationManager.AddNotification(notification);
            }
            finally
            {
                // Runs after every outcome, even right after a failure modal is shown, so the
                // account's dashboard is opened.
                _navigationService.NavigateToDashboard(_activeAccount);
            }
        }
    }
}
