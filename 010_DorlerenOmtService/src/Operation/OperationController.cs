/*
 * Request, response and token types used to start, track, acknowledge and query queued device
 * operations. OperationToken ties them together: it comes back in StartOperationResponse and is
 * passed in again, singly or in batches, through OperationsRequest, AcknowledgeRequest and
 * GetOperationStatusesRequest. The response types keep their data in private serialized fields and
 * expose it through getters. Two Exception subclasses carry only a message, and optionally an
 * inner exception, so callers can catch these cases by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Service.Operation
{
    /// <summary>
    /// Represents a batch of OperationTokens.
    /// </summary>
    public class OperationsRequest
    {
        /// <summary>
        /// A list of Operation Tokens.
        /// </summary>
        public List<OperationToken> Tokens { get; set; }

        public OperationsRequest()
        {
        }

        /// <summary>
        /// Covers the single-token case; the parameterless constructor leaves Tokens null.
        /// </summary>
        public OperationsRequest(OperationToken token)
        {
            Tokens = new List<OperationToken>{token};
        }
    }

    public class AcknowledgeRequest
    {
        public List<OperationToken> Tokens { get; set; }

        public AcknowledgeRequest()
        {
        }

        public AcknowledgeRequest(OperationToken token)
        {
            Tokens = new List<OperationToken>{token};
        }
    }

    /// <summary>
    /// ReadOnlyOperationStatus is registered so the IOperationStatus elements of the private list
    /// can be serialized.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ReadOnlyOperationStatus))]
    public class GetAllOperationStatusesResponse
    {
        [DataMember(Order = 0, Name = "Statuses")]
        private readonly List<IOperationStatus> m_statuses;

        public IReadOnlyCollection<IOperationStatus> Statuses
        {
            get { return m_statuses.AsReadOnly(); }
        }

        public GetAllOperationStatusesResponse(IEnumerable<IOperationStatus> statuses)
        {
            // Null counts as no statuses, and the sequence is copied into a new list.
            statuses = statuses ?? Enumerable.Empty<IOperationStatus>();
            m_statuses = statuses.ToList();
        }
    }

    public class GetOperationStatusesRequest
    {
        public List<OperationToken> Tokens { get; set; }
    }

    [DataContract]
    [KnownType(typeof(ReadOnlyOperationStatus))]
    public class GetOperationStatusesResponse
    {
        [DataMember(Order = 0, Name = "OperationStatuses")]
        private readonly List<IOperationStatus> m_operationStatuses; 

        /// <summary>
        /// An array of OperationStatus indicating the Statuses that were requested.
        /// </summary>
        public IReadOnlyList<IOperationStatus> OperationStatuses
        {
            get { return m_operationStatuses.AsReadOnly(); }
        }

        public GetOperationStatusesResponse(List<IOperationStatus> operationStatuses)
        {
            // Null becomes an empty list, but a list that is not null is stored as passed, so the
            // caller's later changes to it show through the read-only view.
            m_operationStatuses = operationStatuses ?? new List<IOperationStatus>();
        }
    }

    [DataContract]
    public class GetOperationQueueStatusResponse
    {
        [DataMember(Order = 0, Name = "RunningOperations")]
        private readonly List<OperationToken> m_runningOperations;

        public IEnumerable<OperationToken> RunningOperations
        {
            get { return m_runningOperations; }
        }

        public GetOperationQueueStatusResponse(IEnumerable<OperationToken> runningOperations)
        {
            // Unlike the other responses, null is not replaced here, and Enumerable.ToList throws
            // ArgumentNullException on a null source.
            m_runningOperations = runningOperations.ToList();
        }
    }

    public class OperationRequest
    {
        public OperationToken Token { get; set; }
    }

    [DataContract]
    public class StartOperationResponse
    {
        [DataMember(Order = 0, Name = "Token")]
        private readonly OperationToken m_token;

        public OperationToken Token
        {
            get { return m_token; }
        }

        public StartOperationResponse(OperationToken token)
        {
            m_token = token;
        }
    }

    public class RequisiteOperationException : Exception
    {
        public RequisiteOperationException(string message)
            : base(message)
        {
        }

        public RequisiteOperationException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    public class InvalidServerDataException : Exception
    {
        public InvalidServerDataException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Represents a request to create an operation.
    /// Contains a request object and information about the logistics of the request.
    /// </summary>
    /// <typeparam name="TRequest"></typeparam>
    public class CreateOperationRequest<TRequest>
    {
        /// <summary>
        /// Indicates whether or not this operation fails all similar operations already in the queue.
        /// </summary>
        public bool FailSimilarOperations { get; set; }

        /// <summary>
        /// The body of the request that contains information about the actual operation.
        /// </summary>
        public TRequest Request { get; set; }
    }

    // An Immutable type representing the token.
    [DataContract]
    public struct OperationToken : IEquatable<OperationToken>
    {
        /// <summary>
        /// Empty is the default struct value; because equality looks only at Id, any token whose Id
        /// is the default Guid equals Empty, whatever its type or client id.
        /// </summary>
        public static readonly OperationToken Empty = default(OperationToken);

        [DataMember(Order = 0, Name = "Id")]
        private readonly Guid m_id;

        [DataMember(Order = 1, Name = "Type")]
        private readonly OperationType m_type;

        [DataMember(Order = 2, Name = "ClientId")]
        private readonly string m_clientId;

        public Guid Id { get { return m_id; } }
        public OperationType Type { get { return m_type; } }
        public string ClientId { get { return m_clientId; } }
        /// <summary>
        /// Parses the stored string on every read: Convert.ToUInt32 returns 0 for a null client id
        /// and throws for text that is not numeric or is out of range, such as "abc" or
        /// "4294967296".
        /// </summary>
        public uint UnitId { get { return Convert.ToUInt32(m_clientId); } }

        /// <summary>
        /// Checks deviceId before assigning any field, then stores UnitID as text, so ClientId and
        /// UnitId reflect the same value.
        /// </summary>
        public OperationToken(Guid guid, IDeviceIdentifier deviceId, OperationType type)
        {
            if (deviceId == null)
            {
                throw new ArgumentNullException("deviceId");
            }

            m_id = guid;
            m_type = type;
            m_clientId = deviceId.UnitID.ToString();
        }

        /// <summary>
        /// Chains to this() so every field starts at its default; unlike the other constructor,
        /// clientId is stored as is and may be null or not numeric.
        /// </summary>
        public OperationToken(Guid guid, OperationType type, string clientId)
            : this()
        {
            m_id = guid;
            m_type = type;
            m_clientId = clientId;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Null and boxed values of other types compare unequal; a boxed OperationToken is
            // unboxed and compared by Id.
            return obj is OperationToken && Equals((OperationToken)obj);
        }

        /// <summary>
        /// A token's identity is its Guid alone: tokens with the same Id but a different Type or
        /// ClientId are equal, and GetHashCode uses the same field, so dictionary and set lookups
        /// agree with Equals.
        /// </summary>
        public bool Equals(OperationToken other)
        {
            return other.Id == Id;
        }

        public override int GetHashCode()
        {
            return m_id.GetHashCode();
        }

        public static bool operator ==(OperationToken lhs, OperationToken rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(OperationToken lhs, OperationToken rhs)
        {
            return !(lhs == rhs);
        }

        public override string ToString()
        {
            // Builds a short label from the client id, the first four characters of the Guid's
            // default 36-character text, and the type; for client id "42" and an id beginning
            // "3f2a", the result starts "42_3f2a_". A null ClientId formats as empty text.
            return string.Format("{0}_{1}_{2}", ClientId, Id.ToString().Substring(0, 4), Type);
        }
    }

    public class GetRunningOperationsRequest
    {
        public OperationToken Token { get; set; }
    }
}
