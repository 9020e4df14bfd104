using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Update.Map {
    /// <summary>
    /// A response from a request for available map updates
    /// </summary>
    [DataContract]
    public class MapUpdateResponse {

        private readonly List<DetailedMapUpdate> m_mapUpdates;
        private readonly List<PurchasableProduct> m_purchasableUpdates;
        private readonly DateTime m_timeStamp;
        private readonly List<DetailedMapUpdate> m_mapReinstalls;

        /// <summary>
        /// Any updates that are available for the requested device and locale
        /// </summary>
        public IReadOnlyCollection<DetailedMapUpdate> Updates {
            get { return m_mapUpdates.AsReadOnly(); }
        }

        /// <summary>
        /// Any reinstalls that are available for the requested device and locale
        /// </summary>
        public IReadOnlyCollection<DetailedMapUpdate> Reinstalls {
            get { return m_mapReinstalls.AsReadOnly(); }
        }
        /// <summary>
        /// Any products that can be purchased for the requested device and locale
        /// </summary>
        public IReadOnlyCollection<PurchasableProduct> PurchasableUpdates {
            get { return m_purchasableUpdates.AsReadOnly(); }
        }

        public DateTime TimeStamp {
            get { return m_timeStamp; }
        }

        /// <summary>
        /// Each sequence is copied into a new list, and null becomes empty, so the collections
        /// never return null and later changes by the caller have no effect.
        /// </summary>
        public MapUpdateResponse(IEnumerable<DetailedMapUpdate> mapUpdates, IEnumerable<DetailedMapUpdate> mapReinstalls, IEnumerable<PurchasableProduct> purchasableUpdates, DateTime timeStamp) {
            m_mapUpdates = mapUpdates != null ? mapUpdates.ToList() :  new List<DetailedMapUpdate>();
            m_mapReinstalls = mapReinstalls != null ?  mapReinstalls.ToList() : new List<DetailedMapUpdate>(); 
            m_purchasableUpdates = purchasableUpdates != null ? purchasableUpdates.ToList() : new List<PurchasableProduct>();
            m_timeStamp = timeStamp;
        }
    }
}
