/*
 * Manages notification banners: adding and dismissing them, clearing by tag, by tag and type or
 * globally, and checking a tag. It also exposes the current consumer, a pause flag and a
 * WhenResumed task to await.
 */
using System;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Notification
{
    public interface INotificationManager
    {
        event EventHandler<NotificationChangeArgs> ActiveNotificationsChanged;
        INotificationConsumer CurrentConsumer { get; set; }
        bool IsPaused { get; set; }

        Task WhenResumed { get; }

        void AddNotification(NotificationBanner notification);
        void DismissNotification(NotificationBanner notification);

        void ClearNotifications(string tag);
        void ClearNotifications(string tag, NotificationType type);
        void ClearGlobalNotifications();
        bool HasNotifications(string tag);
    }
}
