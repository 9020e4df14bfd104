/*
 * Wraps a NotificationMessage received from the OMT service as an immutable INotification. The
 * constructor translates the wire-level type and level enums into the service's own enums and
 * copies the text, unit and link fields as they come.
 */
using System;
using Networking.Omt.Dto.ApplicationService;


namespace Dorleren.Omt.Service.Notifications
{
	/// <summary>
	/// Default implementation of <see cref="INotification"/>.
	/// </summary>
	public class Notification : INotification
	{
		/// <inheritdoc />
		public NotificationType Type => m_type;

		/// <inheritdoc />
		public NotificationLevel Level => m_level;

		/// <inheritdoc />
		public string Title => m_title;

		/// <inheritdoc />
		public string Message => m_message;

		/// <inheritdoc />
		public uint UnitId => m_unitId;

		/// <inheritdoc />
		public string LinkText => m_linkText;

		/// <inheritdoc />
		public string LinkUrl => m_linkUrl;

		/// <summary>
		/// Conversion happens once here. An unrecognised type or level makes one of the mapping
		/// helpers throw ArgumentOutOfRangeException, so no partly built Notification escapes.
		/// </summary>
		public Notification(NotificationMessage message)
		{
			m_type = GetNotificationType(message.Type);
			m_level = GetNotificationLevel(message.Level);
			m_title = message.Title;
			m_message = message.Message;
			// A null unit id is stored as 0, so consumers see 0 rather than null when the message
			// names no unit.
			m_unitId = (uint?) message.UnitId ?? 0;
			m_linkText = message.LinkText;
			m_linkUrl = message.LinkUrl;
			m_linkText = message.LinkText;
		}

		/// <summary>
		/// Several wire types can collapse into one category: both ApplicationMessage and
		/// ApplicationUpdate become Application.
		/// </summary>
		private static NotificationType GetNotificationType(NotificationMessageType type)
		{
			switch (type)
			{
				case NotificationMessageType.UnitMessage:
					return NotificationType.Unit;

				case NotificationMessageType.ApplicationMessage:
				case NotificationMessageType.ApplicationUpdate:
					return NotificationType.Application;

				case NotificationMessageType.ServerMessage:
					return NotificationType.Server;

				case NotificationMessageType.MapReleaseMessage:
					return NotificationType.MapRelease;

				default:
					throw new ArgumentOutOfRangeException(nameof(type));
			}
		}

		/// <summary>
		/// Warn has no separate counterpart here and is reported as Info, while Important and
		/// Critical keep their own level.
		/// </summary>
		private static NotificationLevel GetNotificationLevel(Networking.Omt.Dto.ApplicationService.NotificationLevel level)
		{
			switch (level)
			{
				case Networking.Omt.Dto.ApplicationService.NotificationLevel.Info:
				case Networking.Omt.Dto.ApplicationService.NotificationLevel.Warn:
					return NotificationLevel.Info;

				case Networking.Omt.Dto.ApplicationService.NotificationLevel.Important:
					return NotificationLevel.Important;

				case Networking.Omt.Dto.ApplicationService.NotificationLevel.Critical:
					return NotificationLevel.Critical;

				default:
					throw new ArgumentOutOfRangeException(nameof(level));
			}
		}

		private readonly NotificationType m_type;
		private readonly NotificationLevel m_level;
		private readonly string m_title;
		private readonly string m_message;
		private readonly uint m_unitId;
		private readonly string m_linkText;
		private readonly string m_linkUrl;
	}
}
