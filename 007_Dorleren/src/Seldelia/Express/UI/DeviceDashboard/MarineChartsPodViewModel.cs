/*
 * Provides a secondary dashboard pod for charts that stays disabled until messages from the
 * subscription service report charts or chart subscriptions, and that opens ChartsViewModel when
 * clicked. Two handlers receive those messages and share the two found flags: once one kind has
 * reported a non-empty result, the other handler stops changing IsEnabled. For example, a charts
 * message with charts enables the pod and a later subscriptions message with none is ignored,
 * while a charts message with none leaves the subscriptions handler free to enable it. Dispose
 * unsubscribes both handlers.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Subscription;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public class MarineChartsPodViewModel : ViewModelBase, ISecondaryPod, IDisposable
    {
        public string HighlightPath => @"pack://application:,,,/Resources/Graphics/Express_Pod_Icon_Charts_Light.png";
        public string IconPath => @"pack://application:,,,/Resources/Graphics/Express_Pod_Icon_Charts_Normal.png";
        public string Title => Resources.MarineCharts;
        public string Body => Resources.MarineManageChartsDescription;

        private bool m_isEnabled;
        /// <summary>
        /// Starts false and is set only by the message handlers, so the pod is unclickable until a
        /// message with results arrives.
        /// </summary>
        public bool IsEnabled
        {
            get => m_isEnabled;
            private set => Set(() => IsEnabled, ref m_isEnabled, value);
        }
        
        public ICommand ClickCommand { get; }

        private bool m_chartsFound;
        private bool m_subscriptionsFound;

        private readonly ISubService m_subService;
        private readonly INavigationService m_navigationService;

        public MarineChartsPodViewModel(ISubService subService,
                                        INavigationService navigationService)
        {
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));

            ClickCommand = new RelayCommand(Click);

            m_chartsFound = false;
            m_subscriptionsFound = false;

            m_subService.Subscribe<ChartsFoundMessage>(OnChartsFoundMessage);
            m_subService.Subscribe<ChartSubscriptionsFoundMessage>(OnSubscriptionsFoundMessage);
        }

        public void Dispose()
        {
            m_subService.Unsubscribe<ChartsFoundMessage>(OnChartsFoundMessage);
            m_subService.Unsubscribe<ChartSubscriptionsFoundMessage>(OnSubscriptionsFoundMessage);
        }

        private void Click()
        {
            m_navigationService.Navigate<ChartsViewModel>();
        }

        private void OnChartsFoundMessage(ChartsFoundMessage message)
        {
            // Once subscriptions have been found, a charts message, even one with no charts,
            // cannot disable the pod.
            if (!m_subscriptionsFound)
            {
                IsEnabled = m_chartsFound = message.ChartsResponse.Charts.Any();
            }      
        }

        private void OnSubscriptionsFoundMessage(ChartSubscriptionsFoundMessage message)
        {
            // Once charts have been found, a subscriptions message cannot change the enabled
            // state.
            if (!m_chartsFound)
            {
                IsEnabled = m_subscriptionsFound = message.ChartSubscriptions.Charts.Any();
            }
        }
    }
}
