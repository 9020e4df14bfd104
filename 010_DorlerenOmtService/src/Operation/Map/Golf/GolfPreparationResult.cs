/*
 * Immutable data-contract result of a golf preparation step, holding a status, an expected free
 * space figure, candidate map updates and the token to continue with. IsComplete holds only for
 * the Complete status.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.Map.Golf
{
    [DataContract]
    public class GolfPreparationResult : IContinuableResult
    {
        /// <summary>
        /// Unknown is the first member, so it has value zero, which a status field gets when it is
        /// never set.
        /// </summary>
        [DefaultValue(Status.Unknown)]
        public enum Status
        {
            Unknown,
            Complete,
            MapsDoNotFit
        }

        [DataMember(Order = 0, Name = "Status")]
        private readonly Status m_status;
        [DataMember(Order = 1, Name = "ExpectedFreeSpace")]
        private readonly long m_expectedFreeSpace;
        [DataMember(Order = 2, Name = "MapOptions")]
        private readonly List<GolfMapUpdateLite> m_mapOptions;
        [DataMember(Order = 3, Name = "Token")]
        private readonly OperationToken m_token;

        public Status UpdateStatus => m_status;
        public long ExpectedFreeSpace => m_expectedFreeSpace;
        public IReadOnlyList<GolfMapUpdateLite> MapOptions => m_mapOptions.AsReadOnly();
        public bool IsComplete => UpdateStatus == Status.Complete;
        public OperationToken Token => m_token;

        public GolfPreparationResult(OperationToken token, Status status, long expectedFreeSpace = 0, IEnumerable<GolfMapUpdateLite> updates = null)
        {
            m_token = token;
            m_status = status;
            m_expectedFreeSpace = expectedFreeSpace;

            // A null update sequence becomes an empty list and a given one is copied, so
            // MapOptions does not return null for objects built through this constructor.
            m_mapOptions = new List<GolfMapUpdateLite>(updates ?? new List<GolfMapUpdateLite>());
        }
    }
}
