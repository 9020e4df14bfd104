using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Update.Map.Gemini;

namespace Dorleren.Omt.Service.Update.Map {
    /// <summary>
    /// A response from a request for available map updates
    /// </summary>
    [DataContract]
    public class GeminiMapUpdateResponse {

        /// <summary>
        /// The lists passed to the constructor are kept, not copied, so later changes by the caller
        /// show through the read-only views.
        /// </summary>
        private readonly List<GeminiMapUpdate> m_updates;
        private readonly List<GeminiMapUpdate> m_reinstalls;
        /// <summary>
        /// Any updates that are available for the requested device and locale
        /// </summary>
        public IReadOnlyList<GeminiMapUpdate> Updates {
            get { return m_updates.AsReadOnly(); }
        }
        /// <summary>
        /// Any reinstalls that are available for the requested device and locale
        /// </summary>
        public IReadOnlyList<GeminiMapUpdate> Reinstalls {
            get { return m_reinstalls.AsReadOnly(); }
        }

        /// <summary>
        /// A null argument becomes an empty list, so Updates and Reinstalls never return null.
        /// </summary>
        public GeminiMapUpdateResponse( List<GeminiMapUpdate> updates,  List<GeminiMapUpdate> reinstalls) {
            m_updates = updates ??  new List<GeminiMapUpdate>();
            m_reinstalls = reinstalls ?? new List<GeminiMapUpdate>();
        }
    }
}
