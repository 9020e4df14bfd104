/*
 * One entry of the slot configuration JSON, read through DataContractJsonSerializer under the
 * member names Identifier, SlotNumber and FriendlyName. The serializer fills the private fields
 * directly without running the constructor, so the empty-identifier check applies only to code
 * that builds entries itself.
 */
using System;
using System.Runtime.Serialization;


namespace Dorleren.Omt.Service.Hunting
{
    [DataContract]
    public class HuntingAudioEntry : IExtensibleDataObject
    {
        [DataMember(Name = "Identifier", Order = 0)]
        private readonly string m_identifier;
        
        [DataMember(Name = "SlotNumber", Order = 1)]
        private readonly int m_slotNumber;

        [DataMember(Name = "FriendlyName", Order = 2)]
        private readonly string m_friendlyName;

        public string Identifier
        {
            get { return m_identifier; }
        }

        public string FriendlyName
        {
            get { return m_friendlyName; }
        }

        public int SlotNumber
        {
            get { return m_slotNumber; }
        }
        
        /// <summary>
        /// Holds JSON members this contract does not declare, so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public HuntingAudioEntry(string id, string friendlyName, int slotNumber)
        {
            if (String.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentException("id can not be empty");
            }

            m_identifier = id;
            m_friendlyName = friendlyName;
            m_slotNumber = slotNumber;
        }
    }
}
