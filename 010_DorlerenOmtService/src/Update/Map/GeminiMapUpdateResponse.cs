/*
 * Returns map updates and reinstalls as two separate lists for data-contract serialization; the
 * unnamed data members are written under their field names.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using Dorleren.Omt.Service.Update.Map.Gemini;

namespace Dorleren.Omt.Service.Update.Map
{
    [DataContract]
    public class GeminiMapUpdateResponse
    {
        [DataMember]
        private readonly List<GeminiMapUpdate> m_updates;
        public IReadOnlyList<GeminiMapUpdate> Updates { get { return m_updates.AsReadOnly (); } }

        [DataMember]
        private readonly List<GeminiMapUpdate> m_reinstalls;
        public IReadOnlyList<GeminiMapUpdate> Reinstalls { get { return m_reinstalls.AsReadOnly (); } }

        public GeminiMapUpdateResponse(List<GeminiMapUpdate> updates, List<GeminiMapUpdate> reinstalls)
        {
            // The lists are kept as given, not copied, and null becomes an empty list.
            m_updates = updates ?? new List<GeminiMapUpdate>();
            m_reinstalls = reinstalls ?? new List<GeminiMapUpdate>();
        }
    }
}
