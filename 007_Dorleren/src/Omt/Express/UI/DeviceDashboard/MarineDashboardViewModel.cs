/*
 * Builds the marine device dashboard: the constructor stores the account, navigation service and
 * two view model factories, then starts loading, which adds four marine pods and calls OnAppear on
 * the primary pods kept by the base class. Notification filters tie the dashboard to the current
 * customer and to marine setup tags, and two public methods create charts or update-intro view
 * models through their factories and navigate to them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac.Features.Indexed;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Updates.Marine;
using Dorleren.Omt.Service.Account;
using static Dorleren.Omt.Express.UI.Marine.MarineUtils;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    ///<summary>
    /// View model to support the marine dashboard.
    ///</summary>
    public class MarineDashboardViewModel : DashboardViewModel
    {
        private readonly IAccount _account;
        private readonly INavigationService _navigationService;
        private readonly ChartsViewModel.Factory _chartsViewFactory;
        private readonly MarineUpdateIntroViewModel.Factory _marineUpdateIntroFactory;

        public MarineDashboardViewModel(
            IAccount account,
            INavigationService navigationService,
            IIndex<Type, ISecondaryPod> secondaryPodIndex,
            IIndex<Type, IPrimaryPod> primaryPodIndex,
            ChartsViewModel.Factory chartsViewFactory,
            MarineUpdateIntroViewModel.Factory marineUpdateIntroFactory
        )
        : base(navigationService, primaryPodIndex, secondaryPodIndex)
        {
            _account = account;
            _navigationService = navigationService;
            _chartsViewFactory = chartsViewFactory;
            _marineUpdateIntroFactory = marineUpdateIntroFactory;
            // LoadAsync contains no await, so it runs to completion inside the constructor and the
            // adapter wraps an already finished or faulted task.
            LoadingTask = new TaskAdapter(LoadAsync());
        }

        /// <summary>
        /// Expression-bodied, so a new list of five filters is built on every read, using the
        /// account's customer GUID as it is at that moment.
        /// </summary>
        public override IEnumerable<NotificationFilter> NotificationFilters =>
            new List<NotificationFilter>()
            {
                NotificationFilter.CreateFilter(_account.CustomerGuid),
                NotificationFilter.CreateFilter(GetAccountStatusTag(_account.CustomerGuid)),
                NotificationFilter.CreateFilter(GetMarineSetupTag(_account.CustomerGuid)),
                NotificationFilter.CreateFilter(GetMarineSetupTag("0")),
                NotificationFilter.CreateFilter(DashboardNotifications)
            };

        public override TaskAdapter LoadingTask { get; }

        public void NavigateToChartsView(
            IEnumerable<string> newChartRegionIds,
            string processingScrId
        )
        {
            // The region identifiers and processing identifier go to the factory unchanged, and
            // the resulting view model is handed straight to navigation.
            var newChartsView = _chartsViewFactory(
                newChartRegionIds,
                processingScrId
            );
            _navigationService.Navigate(newChartsView);
        }

        public void NavigateToMarineUpdateIntroView(string newChartRegionId)
        {
            var marineUpdateIntroViewModel = _marineUpdateIntroFactory(newChartRegionId);
            _navigationService.Navigate(marineUpdateIntroViewModel);
        }

        private async Task LoadAsync()
        {
            AddPod(typeof(MarineUpdatesPodViewModel));
            AddPod(typeof(MarineToolsPodViewModel));
            AddPod(typeof(MarineChartsPodViewModel));
            AddPod(typeof(MarineAddPodViewModel));

            // Runs after all four AddPod calls, so OnAppear reaches every pod in PrimaryPods at
            // that point, including any just added.
            foreach (IPrimaryPod pod in PrimaryPods)
            {
                pod.OnAppear();
            }
        }
    }
}
