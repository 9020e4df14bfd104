using System.Collections.Generic;

namespace Dorleren.Omt.Express.UI.Notification
{
    public interface INotificationConsumer
    {
        /// <summary>
        /// The list of filters this consumer is allowed to see.
        /// </summary>
        /// <remarks>
        /// Example, an <see cref="INotificationConsumer"/> that has opted into 
        /// <see cref="NotificationFilter.AccountSettings"/>,  <see cref="NotificationFilter.DeviceSelected"/>
        /// will only receive notifications that belong to any of those two filters.  But wont receive any that don't belong
        /// to those specified filters.
        /// </remarks>
        IEnumerable<NotificationFilter> NotificationFilters { get; }
    }
}
