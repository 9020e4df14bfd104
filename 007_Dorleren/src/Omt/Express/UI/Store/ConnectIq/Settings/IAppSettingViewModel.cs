namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    public interface IAppSettingViewModel
    {
        /// <summary>
        /// the internal Record for the settings
        /// </summary>
        IIqSetting Setting { get; }
        
        /// <summary>
        /// The final value the consumer wants for this setting
        /// </summary>
        object Value { get; }

        /// <summary>
        /// Validates the current Value based on the Setting.ConfigType.
        /// If the Setting is Required it will always validate, else it will check for any errors and pop them up
        /// </summary>
        /// <returns>False if there are any errors</returns>
        bool Validate(bool forceErrorPopup = false);
    }
}
