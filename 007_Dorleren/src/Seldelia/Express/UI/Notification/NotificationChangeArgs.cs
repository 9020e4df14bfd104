/*
 * Carries a sequence of notification banners as event data, stored exactly as passed in.
 */
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Express.UI.Notification
{
    public class NotificationChangeArgs : EventArgs
    {
        public IEnumerable<NotificationBanner> Notifications { get; }

        public NotificationChangeArgs(IEnumerable<NotificationBanner> notifications)
        {
            Notifications = notifications;
        }
    }
}
