/*
 * Loads marine chart updates, device software update information and chart subscriptions for the
 * current account, and exposes the resulting title, last-checked text and error and content flags
 * for binding. OnAppear hides the content, starts a short delay that shows it again, and runs
 * LoadChartsCommand, which fetches charts, then device updates, then subscriptions. Setting the
 * chart response or subscriptions raises change notifications for every property derived from
 * them, and changes in the command's state raise the error and title properties. The current
 * account can be replaced by the country prompt or by matching account messages, and the
 * notification banner is shared between the success and failure paths. Dispose stops the refresh
 * timer and drops the message subscription.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Converters;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Updates.Marine;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.UI.WhiteLabelCheckout;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Utility;
using Dorleren.Omt.Service.WhiteLabelCheckout;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Networking.Omt;
using Networking.Omt.Dto.DeviceSoftware;
using Networking.Omt.Dto.MarineChartService;
using Networking.Omt.Dto.MarineSubscriptionService;
using NLog;
using ICountry = Dorleren.Omt.Service.WhiteLabelCheckout.ICountry;
using Operations;

namespace Dorleren.Omt.Express.UI.Marine
{
    public class MarineUpdatesPodViewModel : ViewModelBase, IPrimaryPod, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Time after construction or OnAppear before ShowContent turns true, even if no data has
        /// arrived; WhenMinimumTimeElapsedAsync also waits on it before its own delay starts.
        /// </summary>
        private static readonly TimeSpan CachedLoadDelay = TimeSpan.FromMilliseconds(125);

        private readonly INavigationService m_navService;
        private readonly IAccountService m_accountService;
        private readonly INotificationManager m_notificationManager;
        private readonly MarineUtils m_utils;
        private IAccount m_account;
        private readonly ILinkProcess m_linkProcess;
        private readonly ISubService m_subService;
        private readonly Func<ChartsForCustomerResponse, Owned<MarinePurchaseOptionsViewModel>>
            m_purchaseOptionsFactory;

        //Time framework
        private readonly Timer m_timer;
        /// <summary>
        /// Stays null until the first successful chart fetch; a failed fetch throws before
        /// assignment, so the previous response is kept.
        /// </summary>
        private ChartsForCustomerResponse m_chartsResponse;
        private ChartSubscription m_chartSubscriptions;
        /// <summary>
        /// Banner from the most recent load, shown in the finally block and dismissed at the start
        /// of the next successful load.
        /// </summary>
        private NotificationBanner m_notif;
        /// <summary>
        /// Replaced on each OnAppear; GetChartsUpdatesAsync checks whether it has completed to
        /// decide whether the minimum loading time applies.
        /// </summary>
        private Task m_cachedLoadDelay;
        private readonly IDeviceSoftware m_deviceSoftware;
        private bool m_showContent;
        /// <summary>
        /// Set by the general catch in DisplayChartUpdatesAsync and cleared once charts and device
        /// updates have both been fetched.
        /// </summary>
        private bool m_failedGetCharts;
        private DeviceSoftwareUpdate m_deviceSoftwareUpdate;
        private readonly Func<MarineSwUpdateWizardRequest, Owned<MarineUpdateIntroViewModel>> m_updateIntroFactory;
        private readonly IMarineSubscriptionService m_marineSubscriptionService;
        private readonly IMarineChartService _marineChartService;
        private readonly CancellationTokenSource m_getUpdatesCacheAllowedCts = new CancellationTokenSource();

        /// <summary>
        /// Checks run in priority order, so a running load always shows the checking text. For
        /// example, a response whose updated charts are all free gives MarineFreeChartsAvailable,
        /// and a response with no updates and no subscription charts gives MarineNoChartsAvailable.
        /// </summary>
        public string Title
        {
            get
            {
                if (LoadChartsCommand.IsExecuting)
                {
                    return Resources.CheckingForUpdates;
                }

                //This null check needs to be here because the IsExecuting check will return false when a task is retried.
                if (ChartsResponse == null)
                {
                    return null;
                }

                if (HasChartUpdates)
                {
                    if (HasPurchasableChartUpdates)
                    {
                        return Resources.MarineChartsAvailable;
                    }

                    return Resources.MarineFreeChartsAvailable;
                }

                return Resources.MarineNoChartsAvailable;
            }
        }

        public string LastUpdatedText
        {
            get
            {
                // With no response or no timestamp, the text shows "-" in place of a time.
                if (m_chartsResponse?.UtcTimeStamp == null)
                {
                    return string.Format(Resources.LastChecked, "-");
                }

                var converter = new TimeCompletedConverter();
                var localTime = m_chartsResponse.UtcTimeStamp.Value.ToLocalTime();
                // If the converter returns something that is not a string, the cast gives null and
                // "-" is used.
                var lastChecked = converter.Convert(localTime, typeof(string), null, null) as string;

                return string.Format(Resources.LastChecked, lastChecked ?? "-");
            }
        }

        public bool HasChartUpdates
        {
            get
            {
                // The comparisons with true make a null response or null subscriptions count as
                // false rather than throwing.
                return m_chartsResponse?.Charts.Any(x => x.Update != null) == true ||
                       ChartSubscriptions?.Charts.Any() == true;
            }
        }

        public bool HasPurchasableChartUpdates
        {
            // True only when at least one chart update has IsFree false; a response whose updates
            // are all free gives false.
            get { return m_chartsResponse?.Charts.Where(x => x.Update != null).Select(x => x.Update).Any(x => !x.IsFree) == true; }
        }

        public bool ShowErrorState
        {
            // Covers both a faulted command and a failure recorded by the load itself.
            get { return LoadChartsCommand.IsFaulted || m_failedGetCharts; }
        }

        public bool ShowContent
        {
            get { return m_showContent; }
            private set { Set(() => ShowContent, ref m_showContent, value); }
        }

        public AsyncCommand<RequestCacheLevel> LoadChartsCommand { get; }

        public ICommand ViewDetailsCommand { get; private set; }

        private ChartsForCustomerResponse ChartsResponse
        {
            get { return m_chartsResponse; }
            set
            {
                // Set returns true only when the value actually changed, so assigning the same
                // response again raises no dependent notifications.
                if (Set(() => ChartsResponse, ref m_chartsResponse, value))
                {
                    RaiseChartResponseDependentProperties();
                }
            }
        }

        private ChartSubscription ChartSubscriptions
        {
            get { return m_chartSubscriptions; }
            set
            {
                if (Set(() => ChartSubscriptions, ref m_chartSubscriptions, value))
                {
                    RaiseChartResponseDependentProperties();
                }
            }
        }

        public DeviceSoftwareUpdate DeviceSoftwareUpdate
        {
            get { return m_deviceSoftwareUpdate; }
            set { Set(nameof(DeviceSoftwareUpdate), ref m_deviceSoftwareUpdate, value); }
        }
        public ICommand InstallBulkSoftwareUpdatesCommand { get; }

        public MarineUpdatesPodViewModel(INotificationManager notificationManager,
            IAccount account,
            ILinkProcess linkProcess,
            INavigationService navService,
            IAccountService accountService,
            ISubService subService,
            MarineUtils marineUtils,
            Func<MarineSwUpdateWizardRequest, Owned<MarineUpdateIntroViewModel>> updateIntroFactory,
            Func<ChartsForCustomerResponse, Owned<MarinePurchaseOptionsViewModel>>
                purchaseOptionsFactory,
            IDeviceSoftware deviceSoftware,
            IMarineSubscriptionService marineSubscriptionService,
            IMarineChartService marineChartService)
        {
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_account = account ?? throw new ArgumentNullException(nameof(account));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_accountService = accountService ?? throw new ArgumentNullException(nameof(accountService));
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            m_utils = marineUtils ?? throw new ArgumentNullException(nameof(marineUtils));
            m_purchaseOptionsFactory = purchaseOptionsFactory ?? throw new ArgumentNullException(nameof(purchaseOptionsFactory));
            m_deviceSoftware = deviceSoftware ?? throw new ArgumentNullException(nameof(deviceSoftware));
            m_updateIntroFactory = updateIntroFactory ?? throw new ArgumentNullException(nameof(updateIntroFactory));
            m_marineSubscriptionService = marineSubscriptionService ?? throw new ArgumentNullException(nameof(marineSubscriptionService));
            _marineChartService = marineChartService;
            ViewDetailsCommand = new RelayCommand(ViewDetails);


            // since its possible to transition from "checking" to "hasUpdates" without a new lookup,
            // subscribe to a timer to refresh the last checked text periodically
            m_timer = new Timer(o =>
            {
                // Runs every 61 seconds on a timer thread and only raises the notification; the
                // getter recomputes the relative time.
                RaisePropertyChanged(() => LastUpdatedText);
            }, null, TimeSpan.FromSeconds(61), TimeSpan.FromSeconds(61));

            // Lets account updates for the same customer replace m_account; Dispose removes this
            // same handler.
            m_subService.Subscribe<AccountAddedMessage>(OnAccountAddedMessage);

            LoadChartsCommand = new AsyncCommand<RequestCacheLevel>(DisplayChartUpdatesAsync);
            // Any change to the command, such as IsExecuting or IsFaulted, re-raises
            // ShowErrorState and Title, since both read command state.
            LoadChartsCommand.PropertyChanged += (o, e) => { RaiseTaskDependentProperties(); };

            InstallBulkSoftwareUpdatesCommand = new AsyncCommand(InstallBulkSoftwareUpdatesAsync);

            // Makes content visible after 125 ms even when charts are still loading.
            m_cachedLoadDelay = Task.Delay(CachedLoadDelay)
                .ContinueWith(t => ShowContent = true);

            
        }


        public void Dispose()
        {
            m_timer.Dispose();
            m_subService.Unsubscribe<AccountAddedMessage>(OnAccountAddedMessage);
        }

        /// <summary>
        /// Hides content and restarts the 125 ms delay so content reappears after it or when charts
        /// arrive, then loads with the cache allowed.
        /// </summary>
        public void OnAppear()
        {
            ShowContent = false;
            m_cachedLoadDelay = Task.Delay(CachedLoadDelay)
                .ContinueWith(t => ShowContent = true);
            LoadChartsCommand.Execute(RequestCacheLevel.AllowCache);
        }

        /// <summary>
        /// Chart failure stops the run before device updates or subscriptions are fetched. A
        /// failure while fetching subscriptions happens after the old banner is dismissed and is
        /// handled by the same catch.
        /// </summary>
        private async Task DisplayChartUpdatesAsync(RequestCacheLevel cacheLevel, CancellationToken token)
        {
            try
            {
                if (cacheLevel == RequestCacheLevel.NoCache)
                {
                    //Cancels outstanding requests to get cached update data (if any).
                    m_getUpdatesCacheAllowedCts.Cancel();
                }

                ChartsResponse = await GetChartsUpdatesAsync(cacheLevel, token);
                var deviceUpdateResponse = await GetDeviceUpdatesAsync(token);
                // Only the first update is used, and a response with none leaves the previous
                // DeviceSoftwareUpdate in place.
                var deviceUpdate = deviceUpdateResponse?.Updates?.FirstOrDefault();
                if (deviceUpdate != null)
                {
                    DeviceSoftwareUpdate = deviceUpdate;
                }

                //If we got this far without encountering an exception,
                //it's ok to dismiss the previous notification banner if present.
                m_failedGetCharts = false;
                if (m_notif != null)
                {
                    m_notificationManager.DismissNotification(m_notif);
                }

                ChartSubscriptions = await m_marineSubscriptionService.GetChartSubscriptions();
                m_subService.Publish(new ChartSubscriptionsFoundMessage(ChartSubscriptions));
                m_notif = m_utils.GetNotification(ChartsResponse, m_linkProcess, ChartSubscriptions);
            }
            catch (OperationCanceledException e) when (e.CancellationToken == token)
            {
                //Exception caught so the loading text, icons, etc don't display.
            }
            catch (Exception ex)
            {
                // Replaces the banner with a server error banner and rethrows so LoadChartsCommand
                // enters its faulted state; the finally block still shows the banner.
                m_failedGetCharts = true;
                Logger.Error(ex, "Failed to get chart updates");
                m_notif = NotificationBanner.CreateNotification(NotificationType.WorkStatus,
                    NotificationDisplayType.Error, Resources.ServerError,
                    m_account.CustomerGuid);

                throw;
            }
            finally
            {
                // Runs on success, cancellation and failure alike. On cancellation m_notif still
                // holds the previous run's banner, which is passed to AddNotification again.
                if (m_notif != null)
                {
                    m_notificationManager.AddNotification(m_notif);
                }

                // Forces content visible even when the 125 ms delay has not yet completed.
                ShowContent = true;
            }
        }

        /// <summary>
        /// Prompts for a country when the account has no locale, fetches the charts, then delays
        /// the result or failure so the loading state lasts long enough, checking the token between
        /// steps.
        /// </summary>
        private async Task<ChartsForCustomerResponse> GetChartsUpdatesAsync(RequestCacheLevel cacheLevel,
            CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            // Starting it here counts the minimum time from the start of the call rather than from
            // the end of the fetch.
            var delay =
                WhenMinimumTimeElapsedAsync(); //Must start this timer before awaiting output of WhenMinimumTimeElapsedAsync

            if (string.IsNullOrWhiteSpace(m_account.Country?.Locale))
            {
                //If null, this shouldn't happen because the license flow should have prompted for country before here.
                //This should never happen in the Marine app.
                var country = m_navService.ShowModal<PricesAndPaymentOptionsViewModel, ICountry>(true);
                // If the prompt returns null, the account keeps an empty locale and the fetch
                // still runs with it.
                if (country != null)
                {
                    // Copies the guid, devices and vessel name into a new account with the chosen
                    // country, adopting it locally before it is saved.
                    var newAccount = new Account(m_account.CustomerGuid, m_account.Devices, m_account.VesselName,
                        country);
                    m_account = newAccount;
                    await m_accountService.AddAccountAsync(newAccount);
                }
            }

            token.ThrowIfCancellationRequested();

            Exception exception = null;
            ChartsForCustomerResponse response = null;
            try
            {
                // AllowCache passes true to permit cached results; NoCache passes false.
                response =
                    await _marineChartService.GetChartsForCustomerAsync(
                        LocaleHelper.GetDorlerenLocale(m_account.Country?.Locale), cacheLevel == RequestCacheLevel.AllowCache);
                m_subService.Publish(new ChartsFoundMessage(response));
                ShowContent = true;
            }
            catch (Exception ex)
            {
                // The exception is held rather than thrown so the minimum loading time still
                // applies before the failure surfaces.
                exception = ex;
            }

            token.ThrowIfCancellationRequested();

            //Wait for the loading state to complete
            if (m_cachedLoadDelay.IsCompleted)
            {
                // Example: a fetch that finishes within 125 ms of OnAppear finds the delay
                // incomplete and returns at once; a later one waits until MiniumExecutionTimeLong
                // has passed after that delay ended.
                await delay;
            }

            token.ThrowIfCancellationRequested();

            //Throw the exception we wrapped so the task will show "failed" state.
            if (exception != null)
            {
                // Lets LoadChartsCommand show its failed state and the caller's general catch
                // build the error banner.
                throw exception;
            }

            return response;
        }

        /// <summary>
        /// Failures are only logged as warnings and give null, so missing device information never
        /// fails the chart load.
        /// </summary>
        private async Task<DeviceSoftwareUpdateResponse> GetDeviceUpdatesAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            DeviceSoftwareUpdateResponse response = null;
            try
            {
                response = await m_deviceSoftware.GetMarineSoftwareUpdateAsync();
            }
            catch (Exception ex)
            {
                Logger.Warn($"Unable to get MarineDeviceUpdate: {ex}");
            }

            return response;
        }

        private void ViewDetails()
        {
            // Uses whatever response is current, which is null before the first successful load.
            m_navService.Navigate(m_purchaseOptionsFactory(ChartsResponse));
        }

        private void OnAccountAddedMessage(AccountAddedMessage message)
        {
            // Messages for other customers are ignored.
            if (m_account.CustomerGuid == message.Account.CustomerGuid)
            {
                m_account = message.Account;
            }
        }

        /// <summary>
        /// Raises the four properties that read the chart response or subscriptions.
        /// </summary>
        private void RaiseChartResponseDependentProperties()
        {
            RaisePropertyChanged(() => Title);
            RaisePropertyChanged(() => LastUpdatedText);
            RaisePropertyChanged(() => HasChartUpdates);
            RaisePropertyChanged(() => HasPurchasableChartUpdates);
        }

        private void RaiseTaskDependentProperties()
        {
            RaisePropertyChanged(() => ShowErrorState);
            RaisePropertyChanged(() => Title);
        }

        /// <summary>
        /// Completes no earlier than MiniumExecutionTimeLong after the content delay finishes.
        /// </summary>
        private async Task WhenMinimumTimeElapsedAsync()
        {
            await m_cachedLoadDelay;
            await Task.Delay(UiConstants.MiniumExecutionTimeLong);
        }

        private async Task InstallBulkSoftwareUpdatesAsync(CancellationToken token)
        {
            // Fetches the software update again rather than using DeviceSoftwareUpdate; a failed
            // fetch propagates to the command and skips navigation.
            var wizardData = new MarineSwUpdateWizardRequest { DeviceSwUpdateResponse = await m_deviceSoftware.GetMarineSoftwareUpdateAsync() };

            m_navService.Navigate(m_updateIntroFactory(wizardData));
        }
    }
}
