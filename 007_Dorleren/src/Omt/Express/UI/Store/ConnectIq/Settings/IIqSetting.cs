using System.Collections.Generic;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    public interface IIqSetting
    {
        string Key { get; }
        IqSettingType SettingType { get; }
        string ConfigTitle { get; }
        string ConfigPrompt { get; }
        IqSettingConfigType ConfigType { get; }
        string ConfigHelpUrl { get; }
        IEnumerable<IIqSettingConfigOption> ConfigOptions { get; }
        long? ConfigMax { get; }
        long? ConfigMin { get; }
        long? ConfigMaxLength { get; }
        bool ConfigReadonly { get; }
        bool ConfigRequired { get; }
        string ConfigError { get; }
        object Value { get; set; }
    }

    public enum IqSettingType
    {
        Invalid,
        String,
        Int,
        Float,
        Bool,
    }

    public enum IqSettingConfigType
    {
        /// <summary>
        /// Invalid is used when the product team expands Connect IQ devices configs to be something unknown by OMT.  
        /// This enum is expected to be versioned to handle such a case.
        /// </summary>
        Invalid,
        Readonly,
        List,
        Bool,
        Numeric,
        AlphaNumeric,
        Phone,
        Email,
        Date,
        Password,
        Url,
    }
}
