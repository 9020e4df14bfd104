/*
 * Immutable data-contract result of a map update step, holding the token, the part number and any
 * prerequisites left. IsComplete is true when none remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.Map
{
    [DataContract]
    public class UpdateMapResponse : IContinuableResult
    {
        /// <summary>
        /// Deserialization through the data-contract serializer skips the constructor, so its
        /// checks hold only for objects built in code.
        /// </summary>
        [DataMember(Order = 0, Name = "Prerequisites")]
        private readonly List<Prerequisite> m_prerequisites;
        [DataMember(Order = 1, Name = "Token")]
        private readonly OperationToken m_token;
        [DataMember(Order = 2, Name = "PartNumber")]
        private readonly string m_partNumber;

        public bool IsComplete => !m_prerequisites.Any();
        public IReadOnlyList<Prerequisite> Prerequisites => m_prerequisites.AsReadOnly();
        public OperationToken Token => m_token;
        public string PartNumber => m_partNumber;

        public UpdateMapResponse(OperationToken token, string partNumber, IEnumerable<Prerequisite> prerequisites = null)
        {
            // Null, empty and whitespace-only part numbers all throw ArgumentNullException, even
            // when the value itself is not null.
            if (string.IsNullOrWhiteSpace(partNumber))
            {
                throw new ArgumentNullException(nameof(partNumber));
            }

            // Null prerequisites become empty, which gives a complete response; given ones are
            // copied.
            prerequisites = prerequisites ?? Enumerable.Empty<Prerequisite>();
            m_partNumber = partNumber;
            m_prerequisites = prerequisites.ToList();
            m_token = token;
        }
    }
}
