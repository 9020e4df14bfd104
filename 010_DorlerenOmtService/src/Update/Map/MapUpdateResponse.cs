using System.Collections.Generic;
using System.Runtime.Serialization;
using System;
using System.Linq;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// Immutable DTO that represents the response from the CheckForUpdate service with respect to Map updates
    /// </summary>
    [DataContract]
    public class MapUpdateResponse
    {
        private readonly List<DetailedMapUpdate> m_mapUpdates;
        private readonly List<PurchasableProduct> m_purchasableUpdates;
        private readonly DateTime m_timeStamp;
        private readonly List<DetailedMapUpdate> m_mapReinstalls;

        /// <summary>
        /// Each getter wraps the list in a new read-only view; callers cannot modify it, but the
        /// instance keeps the list it made.
        /// </summary>
        public IReadOnlyCollection<DetailedMapUpdate> Updates => m_mapUpdates.AsReadOnly();
        
        /// <summary>
        /// Gets the map reinstalls available.
        /// </summary>
        public IReadOnlyCollection<DetailedMapUpdate> Reinstalls => m_mapReinstalls.AsReadOnly();

        /// <summary>
        /// Gets the list of products which can be purchased.
        /// </summary>
        public IReadOnlyCollection<PurchasableProduct> PurchasableUpdates => m_purchasableUpdates.AsReadOnly();

        /// <summary>
        /// Gets the time when the map updates were checked.
        /// </summary>
        public DateTime TimeStamp => m_timeStamp;

        /// <summary>
        /// Initializes a new instance of the MapUpdateResponse class
        /// </summary>
        public MapUpdateResponse(IEnumerable<DetailedMapUpdate> mapUpdates,
            IEnumerable<DetailedMapUpdate> mapReinstalls, IEnumerable<PurchasableProduct> purchasableUpdates, DateTime timeStamp)
        {
            // Null inputs become empty lists, so none of the collections is ever null. Each input
            // is copied once, so later changes to the source do not show up here.
            m_mapUpdates = mapUpdates != null ? mapUpdates.ToList() : new List<DetailedMapUpdate>();
            m_mapReinstalls = mapReinstalls != null ? mapReinstalls.ToList() : new List<DetailedMapUpdate>();
            m_purchasableUpdates = purchasableUpdates != null ? purchasableUpdates.ToList() : new List<PurchasableProduct>();
            m_timeStamp = timeStamp;
        }
    }
}
