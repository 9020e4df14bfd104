/*
 * Result of a Gemini map update step: a token, the update, the volume and any prerequisites still
 * open. IsComplete is true only when the prerequisite list is empty, so a response built with none
 * or with null is complete.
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

        public UpdateGeminiMapResponse(OperationToken token, GeminiMapUpdate mapUpdate, string volume, IEnumerable<Prerequisite> prerequisites = null)
        {
            if (mapUpdate == null) throw new ArgumentNullException(nameof(mapUpdate));
            if (volume == null) throw new ArgumentNullException(nameof(volume));

            m_token = token;
            m_mapUpdate = mapUpdate;
            m_volume = volume;
            // A null value becomes an empty list, and a given sequence is copied; the token is not
            // checked.
            m_prerequisites = prerequisites?.ToList() ?? Enumerable.Empty<Prerequisite>().ToList();
        }
    }
}
