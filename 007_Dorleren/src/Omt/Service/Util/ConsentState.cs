/*
 * Consent states that Json.NET writes and reads as their upper-case EnumMember strings, such as
 * "REVOKED", instead of as numbers.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Dorleren.Omt.Service.Util
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConsentState
    {
        [EnumMember(Value = "GRANTED")] Granted = 0,
        [EnumMember(Value = "REVOKED")] Revoked = 1,
        [EnumMember(Value = "EXPIRED")] Expired = 2,
        [EnumMember(Value = "UNKNOWN")] Unknown = 3,
    }
}
