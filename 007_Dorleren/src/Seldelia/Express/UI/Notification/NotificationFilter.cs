/*
 * Wraps one tag that a consumer's notification filter matches against banner tags; the device
 * factory turns a unit id into invariant-culture decimal text, the same form device banners use as
 * their tag.
 */
using System.Globalization;

namespace Dorleren.Omt.Express.UI.Notification
{
    public class NotificationFilter
    {
        private readonly string m_tag;

        public string Tag => m_tag;

        public static NotificationFilter CreateDeviceFilter(uint unitId)
        {
            return new NotificationFilter(unitId.ToString(CultureInfo.InvariantCulture));
        }

        public static NotificationFilter CreateFilter(string tag)
        {
            return new NotificationFilter(tag);
        }

        private NotificationFilter(string tag)
        {
            m_tag = tag;
        }
    }
}
