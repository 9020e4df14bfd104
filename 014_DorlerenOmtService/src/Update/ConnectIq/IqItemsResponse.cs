/*
 * Serializable list of apps with a timestamp; the apps are copied at construction, null becomes
 * empty, and Apps returns a read-only view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Update.ConnectIq
{
	[DataContract]
	public class IqItemsResponse : IExtensibleDataObject
	{
		public IqItemsResponse(IEnumerable<IIqItem> apps, DateTime timeStamp)
		{
			m_apps = apps != null ? apps.ToList() : new List<IIqItem>();
			m_timeStamp = timeStamp;
		}

		public IReadOnlyList<IIqItem> Apps
		{
			get { return m_apps.AsReadOnly(); }
		}

		public DateTime TimeStamp
		{
			get { return m_timeStamp; }
		}

		/// <summary>
		/// Keeps unrecognised serialised members across a round trip.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		[DataMember(Order = 0, Name = "Apps")]
		private readonly List<IIqItem> m_apps;

		[DataMember(Order = 1, Name = "TimeStamp")]
		private readonly DateTime m_timeStamp;
	}
}
