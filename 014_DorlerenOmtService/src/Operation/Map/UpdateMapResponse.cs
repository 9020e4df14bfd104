/*
 * Result of a map update step: a token, the part number the update targets, and any prerequisites
 * still open; IsComplete is true only when there are none.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class UpdateMapResponse : IContinuableResult
    {
        private readonly List<Prerequisite> m_prerequisites;
        private readonly OperationToken m_token;
        private readonly string m_partNumber;

        public bool IsComplete => !m_prerequisites.Any();
        public IReadOnlyList<Prerequisite> Prerequisites => m_prerequisites.AsReadOnly();
        public OperationToken Token => m_token;
        public string PartNumber => m_partNumber;

        public UpdateMapResponse(OperationToken token, string partNumber, IEnumerable<Prerequisite> prerequisites = null)
        {
            // A null, empty or whitespace part number throws ArgumentNullException; the token is
            // not checked.
            if (string.IsNullOrWhiteSpace(partNumber)) throw new ArgumentNullException(nameof(partNumber));

            prerequisites = prerequisites ?? Enumerable.Empty<Prerequisite>();
            m_partNumber = partNumber;
            // The sequence is copied, so later changes by the caller do not reach the response.
            m_prerequisites = prerequisites.ToList();
            m_token = token;
        }
    }
}
