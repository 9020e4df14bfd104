using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Map;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// Represents a response to a <see cref="InstallDlcRequest"/>
    /// </summary>
    [DataContract]
    public class InstallDlcResponse : IContinuableResult
    {
        [DataMember(Order = 0, Name = "Prerequisites")]
        private readonly List<Prerequisite> m_prerequisites;
        [DataMember(Order = 1, Name = "Token")]
        private readonly OperationToken m_token;

        /// <summary>
        /// Gets a readonly list of prerequisite operations needed to fulfill the request
        /// </summary>
        public IReadOnlyList<Prerequisite> Prerequisites
        {
            get { return m_prerequisites.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the dlc installation operation token
        /// </summary>
        public OperationToken Token
        {
            get { return m_token; }
        }

        /// <summary>
        /// Determines whether or not the operation has been completed
        /// </summary>
        public bool IsComplete
        {
            // The install counts as complete exactly when no prerequisites are left.
            get { return !m_prerequisites.Any(); }
        }

        /// <summary>
        /// Constructs a default empty <see cref="InstallDlcResponse"/>,
        /// been used for internal requests such as completions
        /// </summary>
        public InstallDlcResponse(OperationToken token, IEnumerable<Prerequisite> prerequisites = null)
        {
            // Null prerequisites become an empty list, so a response built with only a token is
            // complete.
            prerequisites = prerequisites ?? Enumerable.Empty<Prerequisite>();

            m_prerequisites = prerequisites.ToList();
            m_token = token;
        }
    }
}
