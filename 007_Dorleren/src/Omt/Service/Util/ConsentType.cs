/*
 * Consent types, serialized as their EnumMember string; only one type is defined.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Dorleren.Omt.Service.Util
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConsentType
    {
        [EnumMember(Value = "OMT_AUTOMOTIVE_GENERAL")] OmtAutomotiveGeneral = 0,
    }
}
