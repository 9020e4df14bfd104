/*
 * View model for the marine bulk update instructions page. When it is built, it posts a success
 * banner saying the updates are complete, tagged with the marine setup tag. It also registers a
 * notification filter for that same tag, so this page shows its own banner. Its one command,
 * Close, leaves the page through the navigation service.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.DeviceDashboard;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    public class MarineBulkSoftwareUpdateInstructionsViewModel : ViewModelBase, INotificationConsumer
    {
        private readonly INavigationService _navigationService;

        public MarineBulkSoftwareUpdateInstructionsViewModel(INavigationService navigationService, INotificationManager notifManager)
        {
            _navigationService = navigationService;
            // The filter tag must match the tag on the banner posted below, or this page would not
            // show that banner.
            NotificationFilters = new List<NotificationFilter>()
            {
                NotificationFilter.CreateFilter(MarineUtils.GetMarineSetupTag("0"))
            };
            notifManager.AddNotification(NotificationBanner.CreateNotification(NotificationType.WorkStatus,
                NotificationDisplayType.Success, Resources.UpdatesComplete, MarineUtils.GetMarineSetupTag("0")));
            CloseCommand = new RelayCommand(Close);
        }

        public ICommand CloseCommand { get; }
        public IEnumerable<NotificationFilter> NotificationFilters { get; }

        public void Close()
        {
            // Returns through the navigation service to a page of either of the two listed
            // view-model types, passing NavigationArgs.NonUser.
            _navigationService.GoBackToType(NavigationArgs.NonUser,
                typeof(MarineDashboardViewModel), typeof(ChartsViewModel));
        }
    }
}
