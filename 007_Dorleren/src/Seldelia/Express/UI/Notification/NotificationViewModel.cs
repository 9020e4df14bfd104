/*
 * Shows notifications from an injected manager to a view. The constructor subscribes to the
 * manager's change event. Each change keeps the non-hidden notifications as banners, of which the
 * highest-ranked one is exposed for binding. The first Alert notification is also shown as a modal
 * message and dismissed. Two relay commands let the view dismiss a banner or follow its link, and
 * Dispose detaches from the manager's event.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace Dorleren.Omt.Express.UI.Notification
{
   public class NotificationViewModel : ViewModelBase, IDisposable
   {
      private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
      
      private readonly INotificationManager m_notificationManager;
      private readonly INavigationService m_navigationService;
      
      private IEnumerable<NotificationBanner> m_activeNotificationBanners;
      
      private readonly RelayCommand<NotificationBanner> m_notificationCloseCommand;
      private readonly RelayCommand<NotificationBanner> m_notificationLinkClickedCommand;

      public NotificationBanner ActiveNotificationBanner
      {
         // Sorts by ascending priority level, then display type, then notification type, and takes
         // the first, so the banner with the smallest priority level wins. It returns null when
         // there are no banners, and the sort runs again on every read.
         get
         {
            var tier1 = m_activeNotificationBanners.OrderBy(x => x.NotificationPriorityLevel);
            var tier2 = tier1.ThenBy(x => x.NotificationDisplayType);
            return tier2.ThenBy(x => x.NotificationType).FirstOrDefault();
         }
      }

      public RelayCommand<NotificationBanner> NotificationCloseCommand => m_notificationCloseCommand;

      public RelayCommand<NotificationBanner> NotificationLinkClickedCommand => m_notificationLinkClickedCommand;

      public NotificationViewModel(INotificationManager notificationManager, INavigationService navigationService)
      {
         if (notificationManager == null)
         {
            throw new ArgumentNullException(nameof(notificationManager));
         }

         if (navigationService == null)
         {
            throw new ArgumentNullException(nameof(navigationService));
         }
         
         m_notificationManager = notificationManager;
         m_navigationService = navigationService;

         // Starts empty so the banner getter returns null until the first change event arrives.
         m_activeNotificationBanners = new List<NotificationBanner>();

         m_notificationCloseCommand = new RelayCommand<NotificationBanner>(OnCloseNotification);
         m_notificationLinkClickedCommand = new RelayCommand<NotificationBanner>(OnNotificationLinkClicked);

         // Subscribed last, after every field the handler reads is set; the manager then keeps
         // this instance alive until Dispose detaches it.
         m_notificationManager.ActiveNotificationsChanged += OnNotificationsChanged;
      }

      public void Dispose()
      {
        m_notificationManager.ActiveNotificationsChanged -= OnNotificationsChanged;
      }

      private void OnNotificationsChanged(object sender, NotificationChangeArgs e)
      {
         var notifications = e.Notifications;

         // Stored as a deferred Where query, not a copied list, so it filters e.Notifications
         // again each time it is enumerated. Alert entries pass this filter too and can also rank
         // as the banner.
         m_activeNotificationBanners = notifications.Where(x => x.NotificationDisplayType != NotificationDisplayType.Hidden);

         RaisePropertyChanged(() => ActiveNotificationBanner);

         // Only the first Alert of each change becomes a modal; its link text and callback are
         // null when the alert has no link.
         var alert = notifications.FirstOrDefault(x => x.NotificationDisplayType == NotificationDisplayType.Alert);

         if (alert != null)
         {
            var message = MessageViewModel.CreateSingleOptionMessage(alert.Title, alert.Message, Resources.CloseButtonText, alert.Link?.DisplayText, alert.Link == null ? null : () => alert.Link.NavigateToLink() );
            m_notificationManager.DismissNotification(alert);
            m_navigationService.ShowModal(message, modalType: ModalType.Generic);
         }
         
      }

      private void OnCloseNotification(NotificationBanner notification)
      {
         if (notification == null)
         {
            throw new ArgumentException(nameof(notification));
         }

         m_notificationManager.DismissNotification(notification);
      }

      private void OnNotificationLinkClicked(NotificationBanner notification)
      {
         var notificationLink = notification.Link;

         if (notificationLink != null)
         {
            try
            {
               notificationLink.NavigateToLink();
            }
            catch (Exception e)
            {
               Logger.Warn(e, $"Failed to navigate to link \"{notificationLink.DisplayText}\".");
            }
         }
      }
   }
}
