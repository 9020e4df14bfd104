/*
 * Holds one entry of a Connect message queue as an immutable record: every value is set once in
 * the constructor and only read afterwards. The constructor also derives the entry's update key,
 * typed as a Connect item, from the IQ app id, or from text made unique per instance when that id
 * is missing.
 */
using System;

namespace Dorleren.Omt.Service.Update.Connect
{
    /// <summary>
    /// Message of a synched message
    /// </summary>
    public class ConnectQueueItem : IConnectQueueItem
    {
        private readonly IUpdateKey m_updateKey;
        public IUpdateKey UpdateKey { get { return m_updateKey; } }

        private readonly string m_displayName;
        public string DisplayName { get { return m_displayName; } }

        private readonly long m_messageId;
        public long MessageId { get { return m_messageId; } }

        private readonly string m_deviceDataType;
        public string DeviceDataType { get { return m_deviceDataType; } }

        private readonly string m_messageUrl;
        public string MessageUrl { get { return m_messageUrl; } }

        private readonly bool m_isUrlAbsolute;
        public bool IsUrlAbsolute { get { return m_isUrlAbsolute; } }

        private readonly long m_size;
        public long Size { get { return m_size; } }
        
        private readonly string m_iqAppId;
        public string IqAppId { get { return m_iqAppId; } }

        public string MessageType { get { return m_messageType; } }
        private readonly string m_messageType;

        public ConnectQueueItem(long messageId, string dataType, string messageUrl, string messageName,
            bool isUrlAbsolute, long size, string iqAppId, string messageType)
        {
            m_messageId = messageId;
            m_deviceDataType = dataType;
            m_messageUrl = messageUrl;
            m_displayName = messageName;
            m_isUrlAbsolute = isUrlAbsolute;
            m_size = size;
            m_iqAppId = iqAppId;
            m_messageType = messageType;
            // When iqAppId is null, empty or whitespace, the key joins the message id, the name
            // and a fresh Guid, so two items built from the same message still get different keys;
            // for id 42 and name Foo it reads "42 - Foo : " plus the Guid. Otherwise the app id
            // alone is the key, so items that share an app id share key text.
            var key = (string.IsNullOrWhiteSpace(iqAppId))
                ? string.Format("{0} - {1} : {2}", messageId, messageName, Guid.NewGuid())
                : iqAppId;
            m_updateKey = new UpdateKey(UpdateType.ConnectItem, key);
        }
    }
}
