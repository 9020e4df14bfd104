/*
 * Value-type identifier for an operation that pairs a Guid with an operation type and a client id
 * string, serialized through data-contract members on its private fields. Equality, the operators
 * and hashing all use only the Guid, so two tokens with the same Id but a different type or client
 * compare equal. The client id is stored as text and parsed back to a number on demand by UnitId.
 * Empty is simply the struct's default value.
 */
using Dorleren.Omt.Device.DataTypes;
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation {
    [DataContract]
    public struct OperationToken : IEquatable<OperationToken> {
        public Guid Id => m_id;

        public OperationType Type => m_type;

        public string ClientId => m_clientId;

        /// <summary>
        /// Parses the stored text on each access, e.g. a token built from a device with UnitID 1234
        /// stores "1234" and returns 1234; a null client id gives 0, and non-numeric text throws
        /// FormatException.
        /// </summary>
        public uint UnitId => Convert.ToUInt32( m_clientId );

        /// <summary>
        /// Never assigned, so it always equals default(OperationToken).
        /// </summary>
        public static readonly OperationToken Empty;

        /// <summary>
        /// Order and Name fix the serialized layout, so renaming these private fields does not
        /// change the serialized member names.
        /// </summary>
        [DataMember( Order = 0, Name = "Id" )]
        private readonly Guid m_id;

        [DataMember( Order = 1, Name = "Type" )]
        private readonly OperationType m_type;

        [DataMember( Order = 2, Name = "ClientId" )]
        private readonly string m_clientId;

        public OperationToken
            ( Guid guid, IDeviceIdentifier deviceId, OperationType type ) {
            // Only this overload checks its input; the string overload accepts any client id,
            // including null.
            if ( deviceId == null ) throw new ArgumentNullException( nameof(deviceId) );

            m_id       = guid;
            m_type     = type;
            m_clientId = deviceId.UnitID.ToString();
        }

        public OperationToken( Guid guid
                             , OperationType
                                   type
                             , string  clientId ) {
            m_id       = guid;
            m_type     = type;
            m_clientId = clientId;
        }

        public override bool Equals( object obj ) {
            if ( obj == null ) return false;

            // The type test guards the unboxing cast, so a boxed value of another type returns
            // false instead of throwing.
            return obj is OperationToken && Equals( ( OperationToken ) obj );
        }

        public bool Equals( OperationToken other ) {
            // Type and ClientId are ignored here, which keeps Equals consistent with GetHashCode.
            return other.Id == Id;
        }

        public override int GetHashCode() {
            return m_id.GetHashCode();
        }

        public static bool operator ==( OperationToken lhs, OperationToken rhs )
        => lhs.Equals( rhs );

        public static bool operator !=( OperationToken lhs, OperationToken rhs )
        => !( lhs == rhs );

        /// <summary>
        /// Joins ClientId, the first four characters of the Guid's text and Type with underscores;
        /// client id 1234 gives "1234_" followed by four hex digits and the type name, so the text
        /// is not unique.
        /// </summary>
        public override string ToString() => $"{ClientId}_{Id.ToString().Substring( 0, 4 )}_{Type}";
    }
}
