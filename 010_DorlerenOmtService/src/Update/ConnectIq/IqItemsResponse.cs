/*
 * Carries IQ app updates and a time stamp for data-contract serialization under the names Apps and
 * TimeStamp, and keeps unknown members in ExtensionData.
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
        [DataMember(Order = 0, Name = "Apps")]
        private readonly List<IIqItem> m_apps;
        public IReadOnlyList<IIqItem> Apps { get { return m_apps.AsReadOnly(); } }

        [DataMember(Order = 1, Name = "TimeStamp")]
        private readonly DateTime m_timeStamp;
        public DateTime TimeStamp { get { return m_timeStamp; } }

        public ExtensionDataObject ExtensionData { get; set; }

        public IqItemsResponse(IEnumerable<IIqItem> apps, DateTime timeStamp)
        {
            // Copies the input, and null gives an empty list; Apps hands out a read-only wrapper
            // over this list.
            m_apps = apps != null ? apps.ToList() : new List<IIqItem>();
            m_timeStamp = timeStamp;
        }
    }
}
