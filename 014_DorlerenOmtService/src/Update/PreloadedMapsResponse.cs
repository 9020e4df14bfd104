/*
 * Holds a serializable response with preloaded map updates and purchasable products. The
 * constructor copies both inputs into private lists, which are serialized in a fixed order and
 * exposed through read-only enumerable properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Update
{
    /// <summary>
    /// The list element type is an interface, so the concrete PreloadedMapUpdate type must be
    /// registered for the data contract serializer to handle it.
    /// </summary>
    [DataContract]
    [KnownType(typeof(PreloadedMapUpdate))]
    public class PreloadedMapsResponse
    {
        /// <summary>
        ///     The list of preloaded maps and their tiles.
        /// </summary>
        [DataMember(Order = 0, Name = "PreloadedMapUpdates")]
        private readonly List<IPreloadedMapUpdate> m_preloadedMapUpdates;


        /// <summary>
        ///     The list of purchasable products.
        /// </summary>
        [DataMember(Order = 1, Name = nameof(PurchasableProducts))]
        private readonly List<PurchasableProduct> m_purchasableProducts;


        public IEnumerable<IPreloadedMapUpdate> PreloadedMapUpdates => m_preloadedMapUpdates;


        public IEnumerable<PurchasableProduct> PurchasableProducts => m_purchasableProducts;


        public PreloadedMapsResponse(IEnumerable<IPreloadedMapUpdate> preloadeds, IEnumerable<PurchasableProduct> purchasables)
        {
            // A null argument becomes an empty list. ToList snapshots the caller's sequence, so
            // later changes to it are not seen.
            m_preloadedMapUpdates = preloadeds != null ? preloadeds.ToList() : new List<IPreloadedMapUpdate>();
            m_purchasableProducts = purchasables != null ? purchasables.ToList() : new List<PurchasableProduct>();
        }
    }
}
