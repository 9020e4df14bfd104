using System;
using System.Globalization;

namespace Dorleren.Omt.Express.UI.Notification
{
    public class NotificationBanner
    {
        /// <summary>
        /// Banners with this tag pass every consumer's filters in NotificationManager.
        /// </summary>
        public const string GlobalTag = "Dorleren.Omt.Express.UI.Notification.NotificationBanner.GlobalTag";
        public const string SyncTag = "Dorleren.Omt.Express.UI.Notification.NotificationBanner.SyncTag";

        public NotificationType NotificationType { get; }
        public NotificationDisplayType NotificationDisplayType { get; }
        public NotificationPriorityLevel NotificationPriorityLevel { get; }
        public bool IsPersistent { get; }
        public string? Title { get; }
        public string? Message { get; }
        public NotificationLink? Link { get; }
        public string Tag { get; }

        // This is used for the automation tracking of notifications.
        public string AutomationId => NotificationDisplayType.ToString();

        /// <summary>
        /// This overload sets no tag, so the manager shows such a banner only for a consumer that
        /// has a filter whose tag is also null.
        /// </summary>
        public static NotificationBanner Create(NotificationType type, NotificationDisplayType displayType, string message)
        {
            return new NotificationBanner(type, displayType, Notification.NotificationPriorityLevel.Normal, null, message, null, null, false);
        }

        /// <summary>
        /// Creates a notification banner.
        /// </summary>
        /// <param name="type">Type of the notification banner. Used for banner prioritization. i.e. only one low battery notification will show at a time </param>
        /// <param name="displayType">Display type of the notification banner. i.e. colors, icons, etc.</param>
        /// <param name="message">Message to display</param>
        /// <param name="tag">Tag used to disambiguate notifications.</param>
        /// <param name="link">Optional link button.</param>
        /// <param name="priorityLevel">Optional priority level.</param>
        /// <returns>Notification created</returns>
        public static NotificationBanner CreateNotification(NotificationType type, NotificationDisplayType displayType,
            string message, string tag, NotificationLink? link = null,
            NotificationPriorityLevel priorityLevel = Notification.NotificationPriorityLevel.Normal)
        {
            return new NotificationBanner(type, displayType, priorityLevel, null, message, tag, link, false);
        }

        /// <summary>
        /// Creates a notification title.
        /// </summary>
        /// <param name="type">Type of the notification banner. Used for banner prioritization. i.e. only one low battery notification will show at a time </param>
        /// <param name="displayType">Display type of the notification banner. i.e. colors, icons, etc.</param>
        /// <param name="title">The title of the notification</param>
        /// <param name="message">Message to display</param>
        /// <param name="tag">Tag used to disambiguate notifications.</param>
        /// <param name="link">Optional link button.</param>
        /// <param name="priorityLevel">Optional priority level.</param>
        /// <returns>Notification created</returns>
        public static NotificationBanner CreateNotification(NotificationType type, NotificationDisplayType displayType,
            string title, string message, string tag, NotificationLink? link = null,
            NotificationPriorityLevel priorityLevel = Notification.NotificationPriorityLevel.Normal)
        {
            return new NotificationBanner(type, displayType, priorityLevel, title, message, tag, link, false);
        }

        /// <summary>
        /// Global banners pass every consumer's filters, unlike tagged ones, which need a matching
        /// filter.
        /// </summary>
        public static NotificationBanner CreateGlobalNotification(NotificationType type, NotificationDisplayType displayType,
            string message, NotificationLink?link = null,
            NotificationPriorityLevel priorityLevel = Notification.NotificationPriorityLevel.Normal)
        {
            return new NotificationBanner(type, displayType, priorityLevel, null, message, GlobalTag, link, false);
        }

        public static NotificationBanner CreateDeviceNotification(NotificationType type, NotificationDisplayType displayType,
            string message, uint unitId, NotificationLink? link = null,
            NotificationPriorityLevel priorityLevel = Notification.NotificationPriorityLevel.Normal)
        {
            // Invariant formatting keeps the tag equal to the one produced by
            // NotificationFilter.CreateDeviceFilter, so the banner shows only where that device's
            // filter is active.
            string tag = unitId.ToString(CultureInfo.InvariantCulture);
            return new NotificationBanner(type, displayType, priorityLevel, null, message, tag, link, false);
        }

        public static NotificationBanner CreateDeviceSyncNotification(NotificationType type, NotificationDisplayType displayType,
            string message, NotificationLink? link = null,
            NotificationPriorityLevel priorityLevel = Notification.NotificationPriorityLevel.Normal)
        {
            // All sync banners share one tag, so per type only one of them waits at a time, and
            // ClearNotifications with that tag removes them together.
            return new NotificationBanner(type, displayType, priorityLevel, null, message, NotificationBanner.SyncTag, link, false);
        }

        /// <summary>
        /// A persistent banner for the whole application, with no link.
        /// </summary>
        public static NotificationBanner CreatePersistentNotification(NotificationType type, NotificationDisplayType displayType,
            string message)
        {
            return new NotificationBanner(type, displayType, Notification.NotificationPriorityLevel.Normal, null, message, GlobalTag, null, true);
        }

        /// <summary>
        /// Tagged persistent banners require a link, unlike the other factories, where it is optional.
        /// </summary>
        public static NotificationBanner CreatePersistentNotification(NotificationType type, NotificationDisplayType displayType,
            string title, string message, string tag, NotificationLink link,
            NotificationPriorityLevel priorityLevel = Notification.NotificationPriorityLevel.Normal)
        {
            return new NotificationBanner(type, displayType, priorityLevel, title, message, tag, link, true);
        }

        public static NotificationBanner CreatePersistentNotification(NotificationType type, NotificationDisplayType displayType,
            string message, string tag, NotificationLink link,
            NotificationPriorityLevel priorityLevel = Notification.NotificationPriorityLevel.Normal)
        {
            return new NotificationBanner(type, displayType, priorityLevel, null, message, tag, link, true);
        }

        private NotificationBanner(NotificationType type, NotificationDisplayType displayType,
            NotificationPriorityLevel priorityLevel, string? title, string? message, string? tag, NotificationLink? link, bool isPersistent)
        {
            // All properties are set once here and never change afterwards, so a banner can be
            // compared and stored by reference.
            NotificationType = type;
            NotificationDisplayType = displayType;
            NotificationPriorityLevel = priorityLevel;
            Title = title;
            Message = message;
            Tag = tag;
            Link = link;
            IsPersistent = isPersistent;
        }
    }
}
