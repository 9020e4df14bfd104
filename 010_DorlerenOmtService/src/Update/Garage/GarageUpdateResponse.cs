using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Update.Garage
{
    /// <summary>
    /// Holds the collection, vehicle and voice results of one Garage request and the time they were
    /// fetched.
    /// </summary>
    public class GarageUpdateResponse
    {
        private readonly DateTime m_timeStamp;
        private readonly List<IGarageUpdate> m_collections = new List<IGarageUpdate>();
        private readonly List<IGarageUpdate> m_vehicles = new List<IGarageUpdate>();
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
            // A null list becomes empty, so the getters never return null. Non-null lists are kept
            // by reference, not copied.
            m_collections = collections ?? new List<IGarageUpdate>();
            m_vehicles = vehicles ?? new List<IGarageUpdate>();
            m_voices = voices ?? new List<IGarageUpdate>();
            m_timeStamp = timeStamp;
        }
    }
}
