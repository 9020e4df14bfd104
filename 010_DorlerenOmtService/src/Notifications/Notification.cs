/*
 * Turns a cloud NotificationMessage transfer object into a read-only notification. The constructor
 * copies the text and link fields, and two static switches translate the message type and level
 * enums into the service's own enums. Every value is fixed at construction, and no state is shared
 * between instances. Unknown message types and levels get default values, but any value outside
 * the listed cases throws ArgumentOutOfRangeException, which makes the constructor fail.
 */
using System;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application;
using DtoNotificationLevel = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application.NotificationLevel;

namespace Dorleren.Omt.Service.Notifications
{
    /// <summary>
    /// Represents a notification structure.
    /// </summary>
    public class Notification : INotification
    {
        /// <summary>
        /// Returns Notification Type.
        /// </summary>
        public NotificationType Type
        {
            get { return m_type; }
        }
        private readonly NotificationType m_type;

        /// <summary>
        /// Returns the Notification level.
        /// </summary>
        public NotificationLevel Level
        {
            get { return m_level; }
        }
        private readonly NotificationLevel m_level;

        /// <summary>
        /// Returns the Notification Title.
        /// </summary>
        public string Title
        {
            get { return m_title; }
        }
        private readonly string m_title;

        /// <summary>
        /// Returns the Notification message.
        /// </summary>
        public string Message
        {
            get { return m_message; }
        }
        private readonly string m_message;

        /// <summary>
        /// Returns the Unit id
        /// </summary>
        public uint UnitId
        {
            get { return m_unitId; }
        }
        private readonly uint m_unitId;

        /// <summary>
        /// Returns the link text.
        /// </summary>
        public string LinkText
        {
            get { return m_linkText; }
        }
        private readonly string m_linkText;

        /// <summary>
        /// Returns the link url.
        /// </summary>
        public string LinkUrl
        {
            get { return m_linkUrl; }
        }
        private readonly string m_linkUrl;

        /// <summary>
        /// Constructs a notification from a notification message received from the cloud.
        /// </summary>
        /// <param name="message">Transfer Object representing the Notification message on the Cloud</param>
        public Notification(NotificationMessage message)
        {
            // The type and level are mapped first, so a message with an unlisted type or level
            // throws here and no Notification is ever created.
            m_type = GetNotificationType(message.Type);
            m_level = GetNotificationLevel(message.Level);
            m_title = message.Title;
            m_message = message.Message;
            // A null UnitId is stored as 0, so a UnitId of 0 also means the message named no unit.
            m_unitId = (uint)(message.UnitId ?? 0);
            m_linkText = message.LinkText;
            m_linkUrl = message.LinkUrl;
            m_linkText = message.LinkText;
        }

        private static NotificationType GetNotificationType(NotificationMessageType type)
        {
            switch (type)
            {
                case NotificationMessageType.Unit: 
                    return NotificationType.Unit;
                case NotificationMessageType.Application:
                // Unknown falls through to Application, so a message of unknown type is kept and
                // shown as an application notification instead of being rejected.
                case NotificationMessageType.Unknown: 
                    return NotificationType.Application;
                case NotificationMessageType.Server: 
                    return NotificationType.Server;
                case NotificationMessageType.MapRelease:
                    return NotificationType.MapRelease;
                // Any other value, such as an integer cast to the enum that matches no named
                // member, ends up here and throws.
                default: 
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        private static NotificationLevel GetNotificationLevel(DtoNotificationLevel level)
        {
            switch (level)
            {
                // Unknown falls through to Info, so a missing or unrecognized level is shown at
                // the lowest level instead of being rejected.
                case DtoNotificationLevel.Unknown:
                case DtoNotificationLevel.Info: 
                    return NotificationLevel.Info;
                case DtoNotificationLevel.Important: 
                    return NotificationLevel.Important;
                case DtoNotificationLevel.Critical: 
                    return NotificationLevel.Critical;
                // Any other value throws, which fails the whole constructor just as an unlisted
                // message type does.
                default: 
                    throw new ArgumentOutOfRangeException("level");
            }
        }
    }
}
