/*
 * Serializable snapshot of the connect queue and the time it was taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Update.Connect
{
	[DataContract]
	[KnownType(typeof(ConnectQueueItem))]
	public class ConnectQueueResponse : IExtensibleDataObject
	{
		public ConnectQueueResponse(IEnumerable<IConnectQueueItem> queue, DateTime timeStamp)
		{
			// The queue is copied into a new list, with null turned into an empty list; Queue
			// hands out a read-only view of that copy.
			m_queue = queue != null ? queue.ToList() : new List<IConnectQueueItem>();
			m_timeStamp = timeStamp;
		}

		public IReadOnlyList<IConnectQueueItem> Queue
		{
			get { return m_queue.AsReadOnly(); }
		}

		public DateTime TimeStamp
		{
			get { return m_timeStamp; }
		}

		/// <summary>
		/// Holds members the serializer does not recognise, so they survive a round trip.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		[DataMember(Order = 0, Name = "Queue")]
		private readonly List<IConnectQueueItem> m_queue;

		[DataMember(Order = 1, Name = "TimeStamp")]
		private readonly DateTime m_timeStamp;
	}
}
