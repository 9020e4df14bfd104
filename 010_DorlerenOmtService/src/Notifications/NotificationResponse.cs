using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Notifications
{
    /// <summary>
    /// A simple response class that holds a reference to the notifications for a given
    /// locale we requested.
    /// </summary>
    public class NotificationResponse
    {
        private readonly List<INotification> m_notifications;

        /// <summary>
        /// Creates a new instance of the NotificationResponse class.
        /// </summary>
        /// <param name="notifications">List of notifications to be included.</param>
        public NotificationResponse(IEnumerable<INotification> notifications)
        {
            // A null input gives an empty list instead of a null, so Notifications never needs a
            // null check.
            var requiredNotifications = notifications ?? Enumerable.Empty<INotification>();
            // Copies the sequence once, so later changes to the source do not show up in this
            // response.
            m_notifications = requiredNotifications.ToList();
        }


        /// <summary>
        /// Gets the collection of notifications.
        /// </summary>
        public IReadOnlyList<INotification> Notifications
        {
            // Each call wraps the same list in a new read-only view; callers cannot add to or
            // remove from it.
            get { return m_notifications.AsReadOnly(); }
        }
    }
}
