/*
 * Shows a customer's marine chart subscriptions and available chart updates, and lets the user
 * open the download flow for a chart. Creating the view model starts a fetch: subscriptions are
 * loaded and sorted first, then the chart response. Assigning the response raises the dependent
 * properties, refreshes the account status notification and rebuilds the chart item list.
 * HighlightNewCharts rebuilds the same list without fetching, to mark chosen region ids as new and
 * to announce a chart that has finished processing. The new-id set and the processing id are
 * cleared once they have been applied, so each highlight or banner appears on one rebuild only.
 */
using Autofac;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Converters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Updates.Marine;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Subscription;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Networking.Omt;
using Networking.Omt.Dto.MarineChartService;
using Networking.Omt.Dto.MarineSubscriptionService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Marine;

/// <summary>
/// ViewModel for the marine product page so the user can see what product and service limit timing data is
/// available for a particular customer Guid account
/// </summary>
public class ChartsViewModel : ViewModelBase, INavigateAware, INotificationConsumer
{
    #region Fields

    private readonly IAccount _account;
    private readonly ILinkProcess _linkProcess;
    private readonly INotificationManager _notificationManager;
    private readonly INavigationService _navService;
    private readonly MarineUtils _utils;

    /// <summary>
    /// Builds the Autofac-owned intro view model for a sellable chart region id; the navigation
    /// service receives it both from the install command and from the banner's download link.
    /// </summary>
    private readonly Func<string, Owned<MarineUpdateIntroViewModel>> _marineUpdateFactory;

    /// <summary>
    /// Holds the response that was replaced, so UpdateChartItems can mark charts missing from it as
    /// new.
    /// </summary>
    private ChartsForCustomerResponse _previousChartsResponse;
    private ChartsForCustomerResponse _chartsResponse;

    /// <summary>
    /// Starts as an empty array so bindings never see null before the first fetch finishes.
    /// </summary>
    private SubscriptionChartViewModel[] _subscriptionCharts = [];

    private IEnumerable<string> _newChartRegionIds;
    private string _processingChartRegionId;

    private readonly IMarineChartService _marineChartService;
    private readonly ISubService _subService;
    /// <summary>
    /// Whether the extra update item for the processing chart is flagged as new; it is reset after
    /// each rebuild, so only the first rebuild after a highlight request marks it.
    /// </summary>
    private bool _processingChartRegionIdIsNew;
    private List<ChartItemViewModel> _chartItems;

    private readonly IMarineSubscriptionService _marineSubscriptionService;
    private readonly SubscriptionChartViewModel.Factory _subscriptionChartVmFactory;
    private ChartSubscription _chartSubscription;

    #endregion

    #region Ctor

    /// <summary>
    /// Autofac generates this factory; the caller owns the returned instance and disposes its
    /// lifetime scope.
    /// </summary>
    public delegate Owned<ChartsViewModel> Factory(IEnumerable<string> newChartRegionIds, string processingChartRegionId);

    /// <summary>
    /// Class constructor
    /// </summary>
    public ChartsViewModel(
        IAccount account,
        ILinkProcess linkProcess,
        IMarineSubscriptionService marineSubscriptionService,
        INotificationManager notificationManager,
        INavigationService navService,
        MarineUtils marineUtils,
        Func<string, Owned<MarineUpdateIntroViewModel>> marineUpdateFactory,
        SubscriptionChartViewModel.Factory subscriptionChartVmFactory,
        IEnumerable<string> newChartRegionIds,
        string processingChartRegionId,
        IMarineChartService marineChartService,
        ISubService subService)
    {
        _account = account ?? throw new ArgumentNullException(nameof(account));
        _linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
        _notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
        _navService = navService ?? throw new ArgumentNullException(nameof(navService));
        _utils = marineUtils ?? throw new ArgumentNullException(nameof(marineUtils));
        _marineUpdateFactory = marineUpdateFactory ?? throw new ArgumentNullException(nameof(marineUpdateFactory));
        _newChartRegionIds = newChartRegionIds;
        _processingChartRegionId = processingChartRegionId;
        _marineChartService = marineChartService;
        _subService = subService;
        // True so the first rebuild highlights the processing chart's update item.
        _processingChartRegionIdIsNew = true;
        _marineSubscriptionService = marineSubscriptionService;
        _subscriptionChartVmFactory = subscriptionChartVmFactory;

        GetChartsCommand = new AsyncCommand<bool>(GetChartUpdatesAsync);
        InstallCommand = new RelayCommand<ChartItemViewModel>(DownloadItem);
        GoToStoreCommand = new RelayCommand(() => _linkProcess.Start("https://charts.store.example/c452-c455-p1.html"));

        // Fire-and-forget first load; the cache is used only when there is neither a processing id
        // nor any new region id, so a pending highlight always triggers a fresh request.
        GetChartsCommand.ExecuteAsync(string.IsNullOrEmpty(_processingChartRegionId) && newChartRegionIds?.Any() != true);
    }

    #endregion

    #region Public Properties

    public string LastUpdatedText
    {
        get
        {
            // Default text with a dash, used when no timestamp is known or the converter does not
            // return a string.
            var lastUpdatedText = string.Format(Resources.LastChecked, "-");

            if (_chartsResponse?.UtcTimeStamp == null)
            {
                return lastUpdatedText;
            }

            var converter = new TimeCompletedConverter();
            var localTime = _chartsResponse.UtcTimeStamp.Value.ToLocalTime();

            return converter.Convert(localTime, typeof(string), null, null) as string ?? lastUpdatedText;
        }
    }

    /// <summary>
    /// True if the account has an active service limit, otherwise false
    /// </summary>
    public bool CanDownload => ChartsResponse?.CustomerAccountStatus.CanDownload == true;

    /// <summary>
    /// Command to get/refresh the chart updates from our webservice
    /// </summary>
    public IAsyncCommand<bool> GetChartsCommand { get; }

    /// <summary>
    /// Command to get to the install page
    /// </summary>
    public ICommand InstallCommand { get; }

    /// <summary>
    /// Command to go to the marine chart store
    /// </summary>
    public ICommand GoToStoreCommand { get; }

    public List<ChartItemViewModel> ChartItems
    {
        // Returns an empty list before the first rebuild so bindings never get null.
        get => _chartItems ?? [];
        private set => Set(() => ChartItems, ref _chartItems, value);
    }

    #endregion

    #region Interface Implementations

    /// <summary>
    /// Collection of notification filters for managing this consumer's notifications
    /// </summary>
    public IEnumerable<NotificationFilter> NotificationFilters => [
        NotificationFilter.CreateFilter(_account.CustomerGuid),
        NotificationFilter.CreateFilter(MarineUtils.GetAccountStatusTag(_account.CustomerGuid)),
        NotificationFilter.CreateFilter(MarineUtils.GetMarineSetupTag("0"))
    ];

    public bool CanGoBack { get; } = true;

    public bool CanGoBackToRoot { get; } = true;

    /// <summary>
    /// Indicates when navigating away from this page
    /// Always true but left as a flag to override if we ever need to block navigation away from this page
    /// </summary>
    /// <returns></returns>
    public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args) => true;

    /// <summary>
    /// Accessors are empty, so handlers are discarded and never raised.
    /// </summary>
    public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
    {
        add { }
        remove { }
    }

    #endregion

    #region Private Implementation

    private ChartsForCustomerResponse ChartsResponse
    {
        get => _chartsResponse;
        set
        {
            // Keep the outgoing response before overwriting it; UpdateChartItems compares against
            // it.
            _previousChartsResponse = _chartsResponse;
            Set(() => ChartsResponse, ref _chartsResponse, value);
            RaisePropertyChanged(() => LastUpdatedText);
            RaisePropertyChanged(() => CanDownload);

            // Notification runs before the rebuild and reads _chartSubscription, which
            // GetChartUpdatesAsync sets before assigning this property.
            SetNotification();
            UpdateChartItems();

            // Refresh the last updated text once more after 61 seconds.
            _ = Task.Run(async () =>
            {
                // Each assignment starts its own discarded delay task, so the text is raised again
                // once per refresh.
                await Task.Delay(TimeSpan.FromSeconds(61));

                RaisePropertyChanged(() => LastUpdatedText);
            });
        }
    }

    public SubscriptionChartViewModel[] SubscriptionCharts
    {
        get => _subscriptionCharts;
        // The final false means no broadcast message is sent; only PropertyChanged is raised.
        set => Set(ref _subscriptionCharts, value, false);
    }

    /// <summary>
    /// Triggers a refresh of active chart updates and highlights if any are new
    /// </summary>
    /// <param name="newChartRegionIds"></param>
    /// <param name="processingChartRegionId"></param>
    public void HighlightNewCharts(IEnumerable<string> newChartRegionIds, string processingChartRegionId)
    {
        _newChartRegionIds = newChartRegionIds;
        _processingChartRegionId = processingChartRegionId;
        _processingChartRegionIdIsNew = true;
        // Rebuilds from the current response without a network call; nothing happens until a
        // response exists.
        UpdateChartItems();
    }

    /// <summary>
    /// Gets the active chart updates from our webservice
    /// </summary>
    /// <param name="useCache"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    private async Task GetChartUpdatesAsync(bool useCache, CancellationToken token)
    {
        // Subscriptions are fetched first so SetNotification, triggered by the ChartsResponse
        // assignment below, sees current data.
        _chartSubscription = await _marineSubscriptionService.GetChartSubscriptions();

        // Active charts are sorted by soonest expiry, then name: charts expiring in March and
        // January list January first. Expired charts follow, with the most recently expired first.
        var activeSubscriptions = _chartSubscription.Charts.Where(i => i.SubscriptionExpirationDate > DateTime.Now).OrderBy(i => i.SubscriptionExpirationDate).ThenBy(i => i.Name);
        var inactiveSubscriptions = _chartSubscription.Charts.Where(i => i.SubscriptionExpirationDate < DateTime.Now).OrderByDescending(i => i.SubscriptionExpirationDate).ThenBy(i => i.Name);
        SubscriptionCharts = activeSubscriptions.Concat(inactiveSubscriptions).Select(i => _subscriptionChartVmFactory(i)).ToArray();

        // Assigning the property triggers the notification refresh and the chart item rebuild.
        ChartsResponse = await _marineChartService.GetChartsForCustomerAsync(_account.Country.Locale.GetDorlerenLocale(), useCache);
        // Subscribers receive the same response object that was just applied.
        _subService.Publish(new ChartsFoundMessage(ChartsResponse));
        // Cancellation is only checked after all state has been updated and published, so a
        // cancelled run still leaves its results in place.
        token.ThrowIfCancellationRequested();
    }

    private void UpdateChartItems()
    {
        if (ChartsResponse == null)
        {
            return;
        }

        var chartItems = new List<ChartItemViewModel>();

        // Items are rebuilt from scratch in product name order on every call.
        foreach (var chart in ChartsResponse.Charts.OrderBy(x => x.ProductName))
        {
            // With no previous response the comparison is null, not false, so nothing is marked
            // new on first load. If the previous list had A and B and the new one has A, B and C,
            // only C is new.
            var isNewToList = _previousChartsResponse?.Charts.Any(x => x.SellableChartRegionId == chart.SellableChartRegionId) == false;
            var isUpdated = _newChartRegionIds?.Contains(chart.SellableChartRegionId) == true;
            var isNew = isNewToList || isUpdated;

            // A chart is installable only when the account can download and the chart suits some
            // device on the account.
            chartItems.Add(new ChartItemViewModel(chart, CanDownload && chart.IsCompatibleToAnyDeviceOnAccount, isNew));
        }

        // Highlighted ids apply to this rebuild only.
        _newChartRegionIds = null;

        if (!string.IsNullOrWhiteSpace(_processingChartRegionId))
        {
            var processingChart = ChartsResponse.Charts.FirstOrDefault(chart => chart.SellableChartRegionId == _processingChartRegionId);

            if (processingChart != null)
            {
                // For product "X" with version 3 and 7 this gives "X 3.7".
                var notificationMessage = $"{processingChart.ProductName} {processingChart.MajorVersion}.{processingChart.MinorVersion}";
                var notificationText = string.Format(Resources.ChartReadyToDownload, notificationMessage);

                // The intro view model is only created when the link is clicked.
                var download = new NotificationLink(Resources.DownloadNow, () => _navService.Navigate(_marineUpdateFactory(processingChart.SellableChartRegionId)));
                var notification = NotificationBanner.CreateNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Success,
                    notificationText,
                    _account.CustomerGuid,
                    download,
                    NotificationPriorityLevel.Normal);

                _notificationManager.AddNotification(notification);
                // Cleared once announced so later rebuilds do not add the banner again.
                _processingChartRegionId = null;
            }
            else
            {
                // Otherwise the id may belong to a chart's pending update rather than to a listed
                // chart; the id is kept, so later rebuilds search again.
                var processingChartWithUpdate = ChartsResponse.Charts.FirstOrDefault(chart => chart.Update?.SellableChartRegionId == _processingChartRegionId);
                var processingChartUpdate = processingChartWithUpdate?.Update;

                if (processingChartUpdate != null)
                {
                    if (!string.IsNullOrWhiteSpace(processingChartWithUpdate.ProductName))
                    {
                        // Adds an extra item for the update under the parent product name, flagged
                        // new only on the first rebuild after the request.
                        chartItems.Add(new ChartItemViewModel(processingChartWithUpdate.ProductName, processingChartUpdate, _processingChartRegionIdIsNew));
                    }
                }
            }
        }

        _processingChartRegionIdIsNew = false;

        ChartItems = chartItems;
    }

    private void SetNotification()
    {
        // Removes earlier notifications with the account status tag before adding the current one.
        _notificationManager.ClearNotifications(MarineUtils.GetAccountStatusTag(_account.CustomerGuid));

        var notification = _utils.GetNotification(_chartsResponse, _linkProcess, _chartSubscription);
        if (notification != null)
        {
            _notificationManager.AddNotification(notification);
        }
    }

    private void DownloadItem(ChartItemViewModel item)
    {
        // Items without a chart or region id are ignored instead of navigating.
        if (item?.Chart?.SellableChartRegionId == null)
        {
            return;
        }

        _navService.Navigate(_marineUpdateFactory(item.Chart.SellableChartRegionId));
    }
#endregion
}
