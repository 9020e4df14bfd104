/*
 * Groups Garage updates by kind into collections, vehicles and voices, with a time stamp, for
 * data-contract serialization. The known type lets the interface-typed entries be written as
 * GarageUpdate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Update.Garage
{
    [DataContract]
    [KnownType(typeof(GarageUpdate))]
    public class GarageUpdateResponse
    {
        [DataMember(Order = 0, Name = "TimeStamp")]
        private readonly DateTime m_timeStamp;
        [DataMember(Order = 1, Name = "Collections")]
        private readonly List<IGarageUpdate> m_collections = new List<IGarageUpdate>();
        [DataMember(Order = 2, Name = "Vehicles")]
        private readonly List<IGarageUpdate> m_vehicles = new List<IGarageUpdate>();
        [DataMember(Order = 3, Name = "Voices")]
        private readonly List<IGarageUpdate> m_voices = new List<IGarageUpdate>();
        public IList<IGarageUpdate> Collections { get { return m_collections.AsReadOnly(); } }
        public IList<IGarageUpdate> Vehicles { get { return m_vehicles.AsReadOnly(); } }
        public IList<IGarageUpdate> Voices { get { return m_voices.AsReadOnly(); } }
        public DateTime TimeStamp
        {
            get { return m_timeStamp; }
        }

        /// <summary>
        /// Contains the Garage Api result(s)
        /// </summary>
        public GarageUpdateResponse(List<IGarageUpdate> collections, List<IGarageUpdate> vehicles,
            List<IGarageUpdate> voices, DateTime timeStamp)
        {
            // The given lists are kept, not copied, so later changes by the caller show through
            // the read-only views; a null list becomes an empty one.
            m_collections = collections ?? new List<IGarageUpdate>();
            m_vehicles = vehicles ?? new List<IGarageUpdate>();
            m_voices = voices ?? new List<IGarageUpdate>();
            m_timeStamp = timeStamp;
        }
    }
}
