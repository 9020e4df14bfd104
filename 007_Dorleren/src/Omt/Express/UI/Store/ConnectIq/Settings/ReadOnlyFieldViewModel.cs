using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    /// <summary>
    ///     A View Model class for ReadOnlyFieldView.
    /// </summary>
    public class ReadOnlyFieldViewModel : ViewModelBase, IAppSettingViewModel
    {
        private readonly IIqSetting m_setting;
        private string m_configTitle; 
        private string m_configPrompt;

        /// <summary>Gets the Current setting.</summary>
        public IIqSetting Setting => m_setting;

        /// <summary>Gets the Title for Current Setting.</summary>
        public string ConfigTitle => m_configTitle;
        /// <summary>Gets the Prompt Message for Current Setting.</summary>
        public string ConfigPrompt => m_configPrompt;

        /// <summary>Gets the Current value.</summary>
        public object Value => m_setting.Value;

        /// <summary>Initializes a new instance of the <see cref="ReadOnlyFieldViewModel" /> class.</summary>
        /// <param name="setting">IIqSettings</param>
        public ReadOnlyFieldViewModel(IIqSetting setting)
        {
            // Title and prompt are copied once, so later changes to the setting do not reach the
            // view.
            m_setting = setting;
            m_configTitle = setting.ConfigTitle; 
            m_configPrompt = setting.ConfigPrompt;
        }

        /// <summary>Initializes a new instance of the <see cref="ReadOnlyFieldViewModel" /> class.</summary>
        /// <param name="title">Title</param>
        /// <param name="message">Message</param>
        public ReadOnlyFieldViewModel(string title , string message)
        {
            // This overload shows a plain message; Setting stays null, and reading Value would
            // throw.
            m_configTitle = title;
            m_configPrompt = message;
        }

        /// <inheritdoc />
        public bool Validate(bool forceErrorPopup = false)
        {
            // There is nothing to edit, so the field always passes validation.
            return true;
        }
    }
}
