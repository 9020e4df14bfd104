/*
 * Carries a snapshot of the Connect queue and its time stamp for data-contract serialization,
 * which writes the private fields under the names Queue and TimeStamp. Unknown members met while
 * reading are kept in ExtensionData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Update.Connect
{
    /// <summary>
    /// Response of a Connect Queue request
    /// </summary>
    [DataContract]
    // NOTE: must list all knowntypes here too
    [KnownType(typeof(ConnectQueueItem))]
    public class ConnectQueueResponse : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "Queue")]
        private readonly List<IConnectQueueItem> m_queue;
        public IReadOnlyList<IConnectQueueItem> Queue { get { return m_queue.AsReadOnly(); } }

        [DataMember(Order = 1, Name = "TimeStamp")]
        private readonly DateTime m_timeStamp;
        public DateTime TimeStamp { get { return m_timeStamp; } }

        public ExtensionDataObject ExtensionData { get; set; }

        public ConnectQueueResponse(IEnumerable<IConnectQueueItem> queue, DateTime timeStamp)
        {
            // The input is copied, so later changes to the caller's sequence do not show here;
            // null gives an empty queue.
            m_queue = queue != null ? queue.ToList() : new List<IConnectQueueItem>();
            m_timeStamp = timeStamp;
        }
    }
}
