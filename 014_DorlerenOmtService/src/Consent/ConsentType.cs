/*
 * Consent types that Newtonsoft serializes as strings through StringEnumConverter, using each
 * EnumMember value. Member names and wire names therefore differ: RevokeConsentPrompt travels as
 * DI_CONNECT_DATA_DELETION, for example. AccountDeviceUpload has no EnumMember attribute, so it is
 * written under its member name, and renaming it changes its wire form.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Dorleren.Omt.Service.Consent
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConsentType
    {
        [EnumMember(Value = "OMT_AUTOMOTIVE_GENERAL")]
        OmtAutomotiveGeneral,

        [EnumMember(Value = "DI_CONNECT_UPLOAD")]
        ConnectUpload,

        [EnumMember(Value = "ITW_DS_EM_GLOBAL")]
        MarketingEmail,

        [EnumMember(Value = "ITW_DS_EM_OEM_MAP_UPDATES")]
        AoemMapUpdatesEmail,

        [EnumMember(Value = "OMT_AUTOMOTIVE_LIVETRACK")]
        OmtAutomotiveLivetrack,

        [EnumMember(Value = "DI_CONNECT_CONNECT-PRIVACY")]
        ConnectPrivacy,

        [EnumMember(Value = "DI_CONNECT_GOLF-PRIVACY")]
        GolfPrivacy,

        [EnumMember(Value = "GLOBAL_PRIVACY_POLICY")]
        GlobalPrivacyPolicy,

        [EnumMember(Value = "DI_CONNECT_DATA_DELETION")]
        RevokeConsentPrompt,

        [EnumMember(Value = "DI_CONNECT_DATA_DELETION_CONFIRMATION")]
        RevokeConsentDeletePrompt,

        AccountDeviceUpload
    }
}
