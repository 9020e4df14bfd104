/*
 * Consent states that Newtonsoft serializes as strings. StringEnumConverter writes each member's
 * EnumMember value, such as "REVOKED & DELETED", rather than the member name. Those strings are
 * therefore the wire format, and renaming a member does not change it.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Dorleren.Omt.Service.Consent
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConsentState
    {
        [EnumMember(Value = "GRANTED")]
        Granted,

        [EnumMember(Value = "REVOKED")]
        Revoked,

        [EnumMember(Value = "EXPIRED")]
        Expired,

        [EnumMember(Value = "UNKNOWN")]
        Unknown,

        [EnumMember(Value = "REVOKED NOT DELETED")]
        RevokedNotDeleted,

        [EnumMember(Value = "REVOKED & DELETED")]
        RevokedAndDeleted,

        [EnumMember(Value = "DELETION CONFIRMED")]
        DeletionConfirmed,

        [EnumMember(Value = "ACCOUNT SUSPENDED")]
        AccountSuspended
    }
}
