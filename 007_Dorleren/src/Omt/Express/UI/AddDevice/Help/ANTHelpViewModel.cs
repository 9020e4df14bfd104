/*
 * Backs the page shown when an ANT device is chosen but no ANT stick is ready. On construction it
 * subscribes to ANT stick status messages and starts a one-shot 60-second timer. If the stick
 * becomes available while this page is current, it navigates back. If the timer fires while the
 * page is still current, it posts an error banner. The no-stick command opens a
 * NoAntStickViewModel built for the same help item, and Back returns to the AddDeviceHelpViewModel
 * page. Dispose must be called to drop the subscription and the timer.
 */
using System;
using System.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Autofac.Features.OwnedInstances;
using DeviceManagement.Messages;
using Services;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public class ANTHelpViewModel : ViewModelBase, INotificationConsumer, IDisposable
    {
        /// <summary>
        /// One key tags both the timeout banner and the filter this consumer reports, which ties
        /// the two together.
        /// </summary>
        private const string AddANTHelpNotifications = "Dorleren.Omt.Express.UI.AddDevice.Help.ANTHelpViewModel.Notifications";
        
        private readonly INavigationService m_navigationService;
        private readonly INotificationManager m_notificationManager;
        private readonly ISubscriptionService _subscriptionService;
        private readonly AddDeviceHelpItem m_deviceHelpItem;
        private readonly Timer m_timer;
        private readonly RelayCommand m_noStickCommand;
        private readonly Func<AddDeviceHelpItem, Owned<NoAntStickViewModel>> m_noAntStickVmFunc;
        public RelayCommand BackCommand { get; }

        public string DeviceModel => m_deviceHelpItem.DisplayName;

        public System.Windows.Input.ICommand NoStickCommand => m_noStickCommand;

        public System.Collections.Generic.IEnumerable<NotificationFilter> NotificationFilters => new[] { NotificationFilter.CreateFilter(AddANTHelpNotifications) };

        public ANTHelpViewModel(INavigationService navigationService, INotificationManager notificationManager, 
                                ISubscriptionService subscriptionService, AddDeviceHelpItem deviceHelpItem, Func<AddDeviceHelpItem, Owned<NoAntStickViewModel>> noAntStickVmFunc)
        {
            _subscriptionService = subscriptionService;
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_deviceHelpItem = deviceHelpItem ?? throw new ArgumentNullException(nameof(deviceHelpItem));
            m_noAntStickVmFunc = noAntStickVmFunc ?? throw new ArgumentNullException(nameof(noAntStickVmFunc));
            
            // This is paired with the Unsubscribe in Dispose. Until Dispose runs, every status
            // message reaches this instance.
            _subscriptionService.Subscribe<AntStickStatusChangedMessage>(OnAntStickStatusChangedMessage);

            BackCommand = new RelayCommand(OnBack);
            m_noStickCommand = new RelayCommand(OnNoStickClicked);
            // The timer is due in 60 seconds with an infinite period, so the callback fires at
            // most once for each instance.
            m_timer = new Timer(OnSearchEnd, null, TimeSpan.FromSeconds(60), Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Releases both callback sources set up in the constructor: the status subscription and
        /// the timer.
        /// </summary>
        public void Dispose()
        {
            _subscriptionService.Unsubscribe<AntStickStatusChangedMessage>(OnAntStickStatusChangedMessage);
            m_timer.Dispose();
        }

        private void OnBack()
        {
            m_navigationService.GoBackToType(typeof(AddDeviceHelpViewModel));
        }

        private void OnNoStickClicked()
        {
            // The factory passes this page's help item, so the no-stick page knows which device
            // was chosen.
            m_navigationService.Navigate(m_noAntStickVmFunc(m_deviceHelpItem));
        }

        /// <summary>
        /// This runs on a thread-pool thread from System.Threading.Timer. The banner appears only
        /// if the user is still on this page after 60 seconds.
        /// </summary>
        private void OnSearchEnd(object state)
        {
            if (m_navigationService.CurrentPage == this)
            {
                AddBanner();
            }
        }

        private void AddBanner()
        {
            var banner = NotificationBanner.CreateNotification(NotificationType.WorkStatus, 
                                                               NotificationDisplayType.Error, Resources.AntStickTimeoutBanner, 
                                                               AddANTHelpNotifications);
            m_notificationManager.AddNotification(banner);
        }

        private void OnAntStickStatusChangedMessage(AntStickStatusChangedMessage message)
        {
            // Messages that arrive while another page is current are ignored.
            if (m_navigationService.CurrentPage != this)
            {
                return;
            }
            
            // Only an Available status triggers navigation back; any other status leaves the page
            // as it is.
            if (message.AntStickStatus == DeviceManagement.Ant.AntStickStatus.Available)
            {
                m_navigationService.GoBack();
            }
        }
    }
}
