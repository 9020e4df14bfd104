using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    /// <summary>
    /// Represents an available setting from a ConnectIQ app
    /// </summary>
    public class IqSetting : IIqSetting
    {
        /// <summary>
        /// Every field except Value is fixed when the object is built, and Value can be replaced
        /// later.
        /// </summary>
        private readonly string m_key;
        private readonly IqSettingType m_settingType;
        private readonly string m_configTitle;
        private readonly string m_configPrompt;
        private readonly IqSettingConfigType m_configType;
        private readonly string m_configHelpUrl;
        private readonly IEnumerable<IIqSettingConfigOption> m_configOptions;
        private readonly long? m_configMax;
        private readonly long? m_configMin;
        private readonly long? m_configMaxLength;
        private readonly string m_configError;
        private readonly bool m_configReadonly;
        private readonly bool m_configRequired;

        /// <summary>
        /// Gets the setting key.
        /// </summary>
        /// <value>The key.</value>
        public string Key => m_key;

        /// <summary>
        /// Gets the type of the setting.
        /// </summary>
        /// <value>The type of the setting.</value>
        public IqSettingType SettingType => m_settingType;

        /// <summary>
        /// Gets the title for the view.
        /// </summary>
        /// <value>The configuration title.</value>
        public string ConfigTitle => m_configTitle;

        /// <summary>
        /// Gets the prompt for the view.
        /// </summary>
        /// <value>The configuration prompt.</value>
        public string ConfigPrompt => m_configPrompt;

        /// <summary>
        /// Gets the type of the configuration control.
        /// </summary>
        /// <value>The type of the configuration.</value>
        public IqSettingConfigType ConfigType => m_configType;

        /// <summary>
        /// Gets the URL for the help link.
        /// </summary>
        /// <value>The URL for the help.</value>
        public string ConfigHelpUrl => m_configHelpUrl;

        /// <summary>
        /// Gets the list of options for this setting.
        /// </summary>
        /// <value>The configuration options.</value>
        public IEnumerable<IIqSettingConfigOption> ConfigOptions => m_configOptions;

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        /// <value>The maximum value.</value>
        public long? ConfigMax => m_configMax;

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        /// <value>The minimum value.</value>
        public long? ConfigMin => m_configMin;

        /// <summary>
        /// Gets the maximum length.  For use with string type ("alphaNumeric") configs.
        /// </summary>
        /// <value>The maximum length.</value>
        public long? ConfigMaxLength => m_configMaxLength;

        /// <summary>
        /// Gets the error to show when setting is out of range.
        /// </summary>
        /// <value>The configuration error.</value>
        public string ConfigError => m_configError;

        /// <summary>
        /// Gets a value indicating whether [configuration readonly].
        /// </summary>
        /// <value><c>true</c> if [configuration readonly]; otherwise, <c>false</c>.</value>
        public bool ConfigReadonly => m_configReadonly;

        /// <summary>
        /// Gets a value indicating whether [configuration required].
        /// </summary>
        /// <value><c>true</c> if [configuration required]; otherwise, <c>false</c>.</value>
        public bool ConfigRequired => m_configRequired;

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public object Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="IqSetting"/> class.
        /// </summary>
        /// <param name="json">The json.</param>
        /// <param name="translations"> Contains the setting translations.  </param>
        /// <param name="value"> Passed to the constructor so we can overwrite the default value setting. </param>
        public IqSetting(IqSettingDefinitionResponse json, Dictionary<string, string> translations, object value)
        {
            this.m_key = json.Key;
            this.m_settingType = GetSettingType(json.ValueType);

            // Readonly has to be resolved before the config type, because several config types
            // turn into Readonly when it is set.
            m_configReadonly = json.ConfigReadonly ?? false;
            this.m_configType = GetConfigType(json.ConfigType, m_configReadonly);

            // The title, prompt and error are looked up by key in the translations. Keys without a
            // translation become null and are not used as raw text.
            this.m_configTitle = json.ConfigTitle != null && translations.ContainsKey(json.ConfigTitle) ? translations[json.ConfigTitle] : null;
            this.m_configPrompt = json.ConfigPrompt != null && translations.ContainsKey(json.ConfigPrompt) ? translations[json.ConfigPrompt] : null;
            if (ConfigType == IqSettingConfigType.List)
            {
                // Options with blank display text are dropped. A display text without a
                // translation is used as it stands. For any config type other than List, the
                // options stay null.
                this.m_configOptions =
                        (from tempList in json.ConfigOptions
                         where !string.IsNullOrWhiteSpace(tempList.Display)
                         select new IqSettingConfigOption(translations.ContainsKey(tempList.Display) ? translations[tempList.Display] : tempList.Display, tempList.Value)).ToList();
            }

            this.m_configHelpUrl = json.ConfigHelpUrl;
            this.m_configMin = json.ConfigMin;
            this.m_configMax = json.ConfigMax;
            // A max length of zero or less is treated as if none were given.
            this.m_configMaxLength = json.ConfigMaxLength > 0 ? json.ConfigMaxLength : null;
            this.m_configError = json.ConfigError != null && translations.ContainsKey(json.ConfigError) ? translations[json.ConfigError] : null;
            // A value passed in takes priority over the JSON default, so null is used only when
            // both are absent.
            this.Value = value ?? json.DefaultValue;
            this.m_configRequired = json.ConfigRequired ?? false;
        }

        // Must match top block in Connect IQ SDK: iqsdk-connectiq-appsettings.md; "valueType"
        private IqSettingType GetSettingType(string valueType)
        {
            // Any valueType not listed here becomes Invalid. The matching is case-sensitive.
            switch (valueType)
            {
                case "number":
                    return IqSettingType.Int;

                case "float":
                    return IqSettingType.Float;

                case "boolean":
                    return IqSettingType.Bool;

                case "string":
                    return IqSettingType.String;

                default:
                    return IqSettingType.Invalid;
            }
        }

        // Same as above 
        private IqSettingConfigType GetConfigType(string valueType, bool isReadonly = false)
        {
            // The Url, List, Bool and Date config types ignore readonly. The other editable types
            // become Readonly when it is set.
            switch (valueType)
            {
                case "url":
                    return IqSettingConfigType.Url;

                case "list":
                    return IqSettingConfigType.List;

                // This should be rare, but just in case a setting is set to the wrong configType,
                // we will set it to readonly if that is indicated.
                case "boolean":
                    return IqSettingConfigType.Bool;

                case "numeric":
                    return isReadonly ? IqSettingConfigType.Readonly : IqSettingConfigType.Numeric;

                case "alphaNumeric":
                    return isReadonly ? IqSettingConfigType.Readonly : IqSettingConfigType.AlphaNumeric;

                case "phone":
                    return isReadonly ? IqSettingConfigType.Readonly : IqSettingConfigType.Phone;

                case "email":
                    return isReadonly ? IqSettingConfigType.Readonly : IqSettingConfigType.Email;

                case "date":
                    return IqSettingConfigType.Date;

                case "password":
                    return isReadonly ? IqSettingConfigType.Readonly : IqSettingConfigType.Password;

                default:
                    return IqSettingConfigType.Invalid;
            }
        }

        // Nested class to avoid collision with the Dorleren.Omt.Express.UI.Store.ConnectIQ.ListOption class
        private class IqSettingConfigOption : IIqSettingConfigOption
        {
            private readonly string m_display;

            private readonly object m_value;

            public string Display => m_display;

            public object Value => m_value;

            public IqSettingConfigOption(string display, object value)
            {
                this.m_display = display;
                this.m_value = value;
            }
        }
    }
}
