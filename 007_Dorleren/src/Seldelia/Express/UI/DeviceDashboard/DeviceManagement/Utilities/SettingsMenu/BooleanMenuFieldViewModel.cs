using System;
using GalaSoft.MvvmLight;
using DeviceManagement.Fit;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities.SettingsMenu
{
    /// <summary>
    /// A Bool FIT setting field.
    /// </summary>
    public class BooleanMenuFieldViewModel : ViewModelBase, ISettingsMenuField
    {
        /// <summary>
        /// Create a new <see cref="BooleanMenuFieldViewModel"/>
        /// </summary>
        /// <param name="menuField">The menu field the settings is associated with</param>
        /// <param name="setting">The setting of type <see cref="bool"/>.</param>
        /// <param name="descriptionIndicator">The indicator text to be placed next to the setting field.</param>
        public BooleanMenuFieldViewModel(FitMenuField menuField, FitSetting setting, string descriptionIndicator)
        {
            if (menuField == null) throw new ArgumentNullException(nameof(menuField));
            if (setting == null) throw new ArgumentNullException(nameof(setting));
            // The field and the setting must describe the same type. AsFitSetting reuses the
            // setting's type with the edited value.
            if (menuField.Type != setting.Type) throw new ArgumentException("The field and setting types must match.");
            if (menuField.Type == FitSettingType.Unknown) throw new ArgumentException("The setting must be of a known value type.");
            if (setting.ValueType != FitValueType.Bool) throw new ArgumentException("The setting must be a bool value.");
            m_menuField = menuField;
            m_setting = setting;
            m_descriptionIndicator = descriptionIndicator ?? string.Empty;
            m_isEnabled = true;
            // The unboxing cast relies on the ValueType check above. Any other runtime type throws
            // InvalidCastException.
            m_boolValue = (bool) setting.Value;
        }

        /// <summary>
        /// The setting value.
        /// </summary>
        public object Value
        {
            get { return m_boolValue; }
        }

        /// <summary>
        /// The menu field the setting is associated with.
        /// </summary>
        public FitMenuField Field
        {
            get { return m_menuField; }
        }

        /// <summary>
        /// The indicator text to be placed next to the setting field.
        /// </summary>
        public string DescriptionIndicator
        {
            get { return m_descriptionIndicator; }
        }

        /// <summary>
        /// The bool setting value.
        /// </summary>
        public bool BoolValue
        {
            get
            {
                return m_boolValue;
            }
            set
            {
                Set(() => BoolValue, ref m_boolValue, value);
                // Value mirrors BoolValue. Raising it too lets listeners that filter on "Value",
                // such as the group's disable logic, react to either name.
                RaisePropertyChanged(() => Value);
            }
        }

        /// <summary>
        /// True when enabled, otherwise false.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_isEnabled; }
            set { Set(() => IsEnabled, ref m_isEnabled, value); }
        }

        /// <summary>
        /// Converts a <see cref="BooleanMenuFieldViewModel"/> into a <see cref="FitSetting"/> object.
        /// </summary>
        /// <returns>A new <see cref="FitSetting"/> object with the same type and value as the calling <see cref="BooleanMenuFieldViewModel"/>.</returns>
        public FitSetting AsFitSetting()
        {
            // Builds a new setting each time, so the baseline held by the caller is never modified
            // by edits.
            return new FitSetting(m_setting.Type, m_boolValue);
        }

        private readonly FitMenuField m_menuField;
        private readonly FitSetting m_setting;
        private readonly string m_descriptionIndicator;
        private bool m_boolValue;
        private bool m_isEnabled;
    }
}
