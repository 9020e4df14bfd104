using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    /// <summary>
    /// This maps one setting entry of the settings JSON. Missing fields stay null, and IqSetting
    /// supplies the defaults.
    /// </summary>
    public class IqSettingDefinitionResponse
    {
        /// <summary>
        /// Setting key.
        /// </summary>
        [JsonProperty("key")]
        public string Key { get; set; }

        /// <summary>
        /// Setting value type.
        /// </summary>
        [JsonProperty("valueType")]
        public string ValueType { get; set; }

        /// <summary>
        /// Setting value as a string to be used as the default or null if not specified.
        /// </summary>
        [JsonProperty("defaultValue")]
        public object DefaultValue { get; set; }

        /// <summary>
        /// Title for view.
        /// </summary>
        [JsonProperty("configTitle")]
        public string ConfigTitle { get; set; }

        /// <summary>
        /// Prompt for view.
        /// </summary>
        [JsonProperty("configPrompt")]
        public string ConfigPrompt { get; set; }

        /// <summary>
        /// Type of view.
        /// </summary>
        [JsonProperty("configType")]
        public string ConfigType { get; set; }

        /// <summary>
        /// List Options for the view.
        /// </summary>
        [JsonProperty("configOptions")]
        public List<IqSettingConfigOptionResponse> ConfigOptions { get; set; }

        /// <summary>
        /// Help URL for the view.
        /// </summary>
        [JsonProperty("configHelpUrl")]
        public string ConfigHelpUrl { get; set; }

        /// <summary>
        /// Minimum value for the setting.
        /// </summary>
        [JsonProperty("configMin")]
        public long? ConfigMin { get; set; }

        /// <summary>
        /// Maximum value for the setting.
        /// </summary>
        [JsonProperty("configMax")]
        public long? ConfigMax { get; set; }

        /// <summary>
        /// Maximum length for strings
        /// </summary>
        [JsonProperty("configMaxLength")]
        public long? ConfigMaxLength { get; set; }

        /// <summary>
        /// Error to show when setting is out of range of configMin and configMax.
        /// </summary>
        [JsonProperty("configError")]
        public string ConfigError { get; set; }

        /// <summary>
        /// Prevents changes to settings
        /// </summary>
        [JsonProperty("configReadonly")]
        public bool? ConfigReadonly { get; set; }

        /// <summary>
        /// Validates if field is populated with a value.
        /// </summary>
        [JsonProperty("configRequired")]
        public bool? ConfigRequired { get; set; }
    }
    /// <summary>
    /// The value is left untyped, so the JSON can hold a number, string or boolean here.
    /// </summary>
    public class IqSettingConfigOptionResponse
    {
        /// <summary>
        /// Option display text.
        /// </summary>
        [JsonProperty("display")]
        public string Display { get; set; }

        /// <summary>
        /// Option display value.
        /// </summary>
        [JsonProperty("value")]
        public object Value { get; set; }
    }
    /// <summary>
    /// Languages maps each language to a dictionary of translations by key, which IqSetting takes
    /// as the translations.
    /// </summary>
    public class IqSettingsResponse
    {
        /// <summary>
        /// The settings
        /// </summary>
        [JsonProperty("settings")]
        public List<IqSettingDefinitionResponse> Settings { get; set; }

        /// <summary>
        /// The localizations
        /// </summary>
        [JsonProperty("languages")]
        public Dictionary<string, Dictionary<string, string>> Languages { get; set; }
    }

}
