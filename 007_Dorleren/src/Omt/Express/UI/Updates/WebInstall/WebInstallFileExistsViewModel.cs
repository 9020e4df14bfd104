/*
 * Shows the end of a web install flow where the content already exists on the device. The
 * constructor posts an error banner tagged for this page, and the OK command sends the user to the
 * device's dashboard.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Windows.Input;


namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    /// <summary>
    /// Represents the UI to inform the user that the content they were trying to install already
    /// exist on the device. The end of the user flow.
    /// </summary>
    public class WebInstallFileExistsViewModel : ViewModelBase, INotificationConsumer
    {
        private readonly IClientDevice m_device;
        private readonly INavigationService m_navigationService;

        /// <summary>
        /// Recomputed on each read from the device's current model.
        /// </summary>
        public string BodyText => string.Format(Resources.FileWithNameExists, m_device.Model);
        public ICommand OkCommand { get; }
        public IEnumerable<NotificationFilter> NotificationFilters { get; }

        /// <summary>
        /// Field initializers run before the constructor body, so the tag is already set when the
        /// filter and banner use it.
        /// </summary>
        private readonly string m_pageTag = Guid.NewGuid().ToString();

        public WebInstallFileExistsViewModel(
            IClientDevice device,
            INavigationService navigationService,
            INotificationManager notificationManager)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (navigationService == null) throw new ArgumentNullException(nameof(navigationService));
            if (notificationManager == null) throw new ArgumentNullException(nameof(notificationManager));

            m_device = device;
            m_navigationService = navigationService;

            // Passes NavigationArgs with false when navigating to the dashboard.
            OkCommand = new RelayCommand(() => m_navigationService.NavigateToDashboard(m_device, new NavigationArgs(false)));

            // Uses the same tag as the banner below, linking that banner to this page's filter.
            NotificationFilters = new[] { NotificationFilter.CreateFilter(m_pageTag) };

            var notification = NotificationBanner.CreateNotification(NotificationType.WorkStatus, 
                NotificationDisplayType.Error, 
                Resources.CannotInstallContent, 
                m_pageTag);
            notificationManager.AddNotification(notification);
        }
    }
}
