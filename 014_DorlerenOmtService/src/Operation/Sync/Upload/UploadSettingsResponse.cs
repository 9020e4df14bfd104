/*
 * Json.NET data shapes for two server responses. The first is per-unit upload settings: data
 * types, each with upload locations, expected sources, a delete flag and the consent types a
 * location requires. The second is an activity match response keyed by string.
 */
using System.Collections.Generic;
using Dorleren.Omt.Service.Consent;
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Operation.Sync.Upload
{
    public class GetUnitUploadSettingsResponse
    {
        [JsonProperty("AuthenticationServiceUrl")] 
        public string AuthenticationServiceUrl { get; set; }
        [JsonProperty("DataTypes")] 
        public List<UploadSettingsDataType> DataTypes { get; set; }
    }

    public class UploadSettingsDataType
    {
        [JsonProperty("DataTypeName")] 
        public string DataTypeName { get; set; }
        [JsonProperty("UploadLocations")] 
        public List<UploadSettingsUploadLocation> UploadLocations { get; set; }
        [JsonProperty("ExpectedSources")] 
        public List<UploadSettingsExpectedSource> ExpectedSources { get; set; }
        [JsonProperty("ShouldDelete")] 
        public bool ShouldDelete { get; set; }
    }

    public class UploadSettingsUploadLocation
    {
        [JsonProperty("Url")] 
        public string Url { get; set; }
        [JsonProperty("RequiresAuthentication")] 
        public bool RequiresAuthentication { get; set; }
        [JsonProperty("RequiresUserConsent")] 
        public bool RequiresUserConsent { get; set; }
        
        /// <summary>
        /// With no JsonProperty attribute, Json.NET binds this by its property name, matching
        /// case-insensitively by default.
        /// </summary>
        public List<UploadSettingsConsentType> RequiredConsentTypes { get; set; }
    }

    public class UploadSettingsConsentType
    {
        /// <summary>
        /// Json.NET converts the "Name" value to the ConsentType enum from its member name or its
        /// number; an unknown name fails deserialization.
        /// </summary>
        [JsonProperty("Name")] 
        public ConsentType ConsentType { get; set; }
    }

    public class MatchesResponse
    {
        [JsonProperty("matches")]
        public Dictionary<string, Matches> Matches { get; set; }
    }

    public class Matches
    {
        [JsonProperty("deletedMatch")]
        public object Deleted { get; set; }
        [JsonProperty("match")]
        public MatchingActivity Match { get; set; }
        [JsonIgnore]
        public bool IsNew => Match == null && Deleted == null;
    }
    
    public class MatchingActivity
    {
        [JsonProperty("activityId")]
        public long ActivityId { get; set; }
    }
}
