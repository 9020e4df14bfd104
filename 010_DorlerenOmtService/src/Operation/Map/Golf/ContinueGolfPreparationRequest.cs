/*
 * Immutable data-contract request that continues a golf preparation, carrying the operation token
 * and the updates to remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.Map.Golf
{
    [DataContract]
    public class ContinueGolfPreparationRequest
    {
        [DataMember(Order = 0, Name = "Token")]
        private readonly OperationToken m_token;
        [DataMember(Order = 1, Name = "UpdatesToRemove")]
        private readonly List<GolfMapUpdateLite> m_updatesToRemove;

        public OperationToken Token => m_token;
        public IReadOnlyList<GolfMapUpdateLite> UpdatesToRemove => m_updatesToRemove.AsReadOnly();

        public ContinueGolfPreparationRequest(OperationToken token, IEnumerable<GolfMapUpdateLite> updatesToRemove)
        {
            // A null or empty sequence throws, so a request built in code names at least one
            // update; the token is not checked and may be null.
            if (updatesToRemove == null || !updatesToRemove.Any())
            {
                throw new ArgumentException("At least one update to remove must be provided", nameof(updatesToRemove));
            }

            m_token = token;
            // The sequence is copied into a list, so later changes to the caller's collection
            // don't affect this request.
            m_updatesToRemove = updatesToRemove.ToList();
        }
    }
}
