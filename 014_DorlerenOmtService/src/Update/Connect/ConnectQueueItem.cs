/*
 * Immutable queue item that describes one message to deliver. Data-contract serialization applies
 * to the backing fields of its get-only properties. The constructor stores every argument and then
 * derives the update key, so the key depends on the app id, message id and name.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Update.Connect
{
	[DataContract]
	[KnownType(typeof(UpdateKey))]
	public class ConnectQueueItem : IConnectQueueItem, IUpdate
	{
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

			// A non-blank iqAppId is used as the key as is. Otherwise the key is built from the
			// id, the name and a fresh Guid: id 42 and name Map give "42 - Map : " plus a new
			// Guid. Two items built from the same message therefore do not share a key.
			var updateKeyValue = string.IsNullOrWhiteSpace(iqAppId)
				? string.Format("{0} - {1} : {2}", messageId, messageName, Guid.NewGuid())
				: iqAppId;
			UpdateKey = new UpdateKey(UpdateType.ConnectItem, updateKeyValue);
		}

		[field: DataMember(Order = 0, Name = "UpdateKey")]
		public IUpdateKey UpdateKey { get; }

		[field: DataMember(Order = 1, Name = "DisplayName")]
		public string DisplayName { get; }

		[field: DataMember(Order = 2, Name = "MessageId")]
		public long MessageId { get; }

		[field: DataMember(Order = 3, Name = "DeviceDataType")]
		public string DeviceDataType { get; }

		[field: DataMember(Order = 4, Name = "MessageUrl")]
		public string MessageUrl { get; }

		[field: DataMember(Order = 5, Name = "IsUrlAbsolute")]
		public bool IsUrlAbsolute { get; }

		[field: DataMember(Order = 6, Name = "Size")]
		public long Size { get; }

		[field: DataMember(Order = 7, Name = "IqAppId")]
		public string IqAppId { get; }

		[field: DataMember(Order = 8, Name = "MessageType")]
		public string MessageType { get; }

		[field: DataMember(Order = 9, Name = "IsProtectedApp")]
		public bool IsProtectedApp { get; }
	}
}
