/*
 * Immutable result of a Gemini map update step, holding the operation token, the map update, a
 * volume and the prerequisites still to resolve. IsComplete is true exactly when the prerequisite
 * list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Update.Map.Gemini;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class UpdateGeminiMapResponse : IContinuableResult
    {
        private readonly List<Prerequisite> m_prerequisites;
        private readonly OperationToken m_token;
        private readonly GeminiMapUpdate m_mapUpdate;
        private readonly string m_volume;

        public bool IsComplete => !m_prerequisites.Any();
        public IReadOnlyList<Prerequisite> Prerequisites => m_prerequisites.AsReadOnly();
        public OperationToken Token => m_token;
        public GeminiMapUpdate MapUpdate => m_mapUpdate;
        public string Volume => m_volume;

        public UpdateGeminiMapResponse(OperationToken token, GeminiMapUpdate mapUpdate, string volume,
            IEnumerable<Prerequisite> prerequisites = null)
        {
            // The map update and the volume must be non-null, but an empty volume string passes;
            // the token is not checked.
            if (mapUpdate == null)
            {
                throw new ArgumentNullException(nameof(mapUpdate));
            }

            if (volume == null)
            {
                throw new ArgumentNullException(nameof(volume));
            }

            m_token = token;
            m_mapUpdate = mapUpdate;
            m_volume = volume;

            // A null prerequisite sequence becomes an empty list, which makes the response
            // complete; a given sequence is copied.
            m_prerequisites = prerequisites?.ToList() ?? Enumerable.Empty<Prerequisite>().ToList();
        }
    }
}
