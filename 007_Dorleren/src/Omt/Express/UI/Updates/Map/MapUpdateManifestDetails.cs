/*
 * Holds the map update manifest read from JSON, with each property mapped to a camelCase key.
 * ContentSource uses a private converter that accepts only numeric values. Anything unparsable or
 * outside the enum becomes Unspecified instead of an error. The converter cannot write, so this
 * type is for reading only.
 */
using System;
using Dorleren.Omt.Express.UI.Updates.Map;
using Newtonsoft.Json;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    public class MapUpdateManifestDetails
    {
        [JsonProperty("mapUpdateEndpoint")]
        public string MapUpdateEndpoint { get; set; }
        [JsonProperty("activationEndpoint")]
        public string ActivationEndpoint { get; set; }
        [JsonProperty("activationToken")]
        public string ActivationToken { get; set; }
        [JsonProperty("iconSourceUrl")]
        public string IconSourceUrl { get; set; }
        [JsonProperty("sourceUrl")]
        public string SourceUrl { get; set; }
        [JsonProperty("sourceName")]
        public string SourceName { get; set; }
        [JsonProperty("supportUrl")]
        public string SupportUrl { get; set; }
        [JsonProperty("dlcEndpoint")]
        public string DlcEndpoint { get; set; }
        [JsonProperty("updateName")]
        public string UpdateName { get; set; }
        [JsonProperty("contentSource")]
        [JsonConverter(typeof(ContentSourceEnumConverter))]
        public ManifestContentSource ContentSource { get; set; } // Will come back as a string

        private class ContentSourceEnumConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(ManifestContentSource);
            }

            /// <summary>
            /// The raw token is read as text, so both 3 and "3" parse. A value that is undefined,
            /// or that is an enum name such as "Unspecified", falls through to the default.
            /// </summary>
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (int.TryParse(reader.Value?.ToString(), out int parsed))
                {
                    if (Enum.IsDefined(typeof(ManifestContentSource), parsed))
                    {
                        return (ManifestContentSource)parsed;
                    }
                }

                return ManifestContentSource.Unspecified;
            }

            /// <summary>
            /// Serializing ContentSource throws, so writing this object with Json.NET fails.
            /// </summary>
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
