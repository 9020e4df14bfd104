namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    using System.Collections.Generic;
    using System.Linq;
    using GalaSoft.MvvmLight;

    /// <summary>
    /// View model for a ConnectIq list setting
    /// </summary>
    public class ListFieldViewModel : ViewModelBase, IAppSettingViewModel
    {
        /// <summary>
        /// The index always refers to the position in ConfigOptions, which IqSetting has already
        /// filtered to entries with a display text.
        /// </summary>
        private readonly IIqSetting m_setting;
        private int m_selectedOptionIndex;

        /// <summary>
        /// The setting
        /// </summary>
        public IIqSetting Setting => m_setting;

        /// <summary>
        /// Gets the list options.
        /// </summary>
        /// <value>The list options.</value>
        public IEnumerable<IIqSettingConfigOption> ListOptions => m_setting.ConfigOptions;

        /// <summary>
        /// Gets or sets the index of the selected option based on a list starting at 0.
        /// </summary>
        /// <value>The index of the selected option.</value>
        public int SelectedOptionIndex
        {
            get { return m_selectedOptionIndex; }
            set
            {
                Set(() => SelectedOptionIndex, ref m_selectedOptionIndex, value);
            }
        }

        /// <summary>
        /// Gets the value to be sent back to the CIQ app
        /// </summary>
        /// <value>The value.</value>
        public object Value
        {
            get
            {
                // An out-of-range index gives null instead of throwing. A negative index set
                // through the binding would still throw in ElementAt.
                if (m_selectedOptionIndex >= ListOptions.Count() ||
                    ListOptions.ElementAt(m_selectedOptionIndex) == null)
                {
                    return null;
                }

                return ListOptions.ElementAt(m_selectedOptionIndex).Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListFieldViewModel"/> class.
        /// </summary>
        public ListFieldViewModel(IIqSetting setting)
        {
            m_setting = setting;

            // Set selectedIndex, unless it is -1, then set it to 0.            
            var selectedIndex = setting.ConfigOptions.ToList().IndexOf(setting.ConfigOptions.FirstOrDefault(x => x.Value.ToString().Equals(m_setting.Value?.ToString())));
            m_selectedOptionIndex = selectedIndex < 0 ? 0 : selectedIndex;
        }

        /// <summary>
        /// Validate field. Return false if field does not have a valid value.
        /// </summary>
        /// <param name="forceErrorPopup">Force the displaying of popup to the user</param>
        public bool Validate(bool forceErrorPopup = false)
        {
            // There is no way to leave the field blank so no need to validate.
            return true;
        }
    }
}
