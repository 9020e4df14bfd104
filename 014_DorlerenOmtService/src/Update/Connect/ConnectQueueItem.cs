using System;

namespace Dorleren.Omt.Service.Update.Connect
{
	public class ConnectQueueItem : IConnectQueueItem, IUpdate
	{
		/// <summary>
		/// Queued message update; when there is an iqAppId it becomes the update key.
		/// </summary>
		public ConnectQueueItem(long messageId, string dataType, string messageUrl, string messageName, bool isUrlAbsolute, long size, string iqAppId, string messageType, bool isProtectedApp)
		{
			MessageId = messageId;
			DeviceDataType = dataType;
			MessageUrl = messageUrl;
			DisplayName = messageName;
			IsUrlAbsolute = isUrlAbsolute;
			Size = size;
			IqAppId = iqAppId;
			MessageType = messageType;
			IsProtectedApp = isProtectedApp;

			// Without an app id the key gets a new Guid, so two items with the same id and name
			// still get distinct keys and never collide.
			var updateKeyValue = string.IsNullOrWhiteSpace(iqAppId)
				? string.Format("{0} - {1} : {2}", messageId, messageName, Guid.NewGuid())
				: iqAppId;
			UpdateKey = new UpdateKey(UpdateType.ConnectItem, updateKeyValue);
		}

		public IUpdateKey UpdateKey { get; }

		public string DisplayName { get; }

		public long MessageId { get; }

		public string DeviceDataType { get; }

		public string MessageUrl { get; }

		public bool IsUrlAbsolute { get; }

		public long Size { get; }

		public string IqAppId { get; }

		public string MessageType { get; }

		public bool IsProtectedApp { get; }
	}
}
