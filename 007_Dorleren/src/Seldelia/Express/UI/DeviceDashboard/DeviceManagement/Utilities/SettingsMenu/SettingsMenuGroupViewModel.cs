using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Dorleren.Omt.Express.Properties;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using DeviceManagement.Fit;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities.SettingsMenu
{
    /// <summary>
    /// Container for  <see cref="ISettingsMenuField"/>.
    /// </summary>
    public class SettingsMenuGroupViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// The header text of the settings group.
        /// </summary>
        public string Header
        {
            get
            {
                // Index 0 is the automated group and 1 is the manual group. Any other index has no
                // header.
                switch (m_menuGroup.Index)
                {
                    case 0:
                        return Resources.AutomatedSettings;
                    case 1:
                        return Resources.ManualSettings;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The device associated with the settings.
        /// </summary>
        public IClientDevice Device
        {
            get { return m_device; }
        }

        /// <summary>
        /// A value indicating whether this menu requires a device connection in order to read settings.
        /// </summary>
        public bool ShouldConnectDevice => m_device == null || (m_menuGroup.ChildFields != null && m_menuGroup.ChildFields.Any() && !MenuFields.Any());

        /// <summary>
        /// The menu settings fields of this menu group.
        /// </summary>
        public IEnumerable<ISettingsMenuField> MenuFields
        {
            get { return m_menuFields; }
        }

        /// <summary>
        /// The child groups of this group.
        /// </summary>
        public IEnumerable<SettingsMenuGroupViewModel> MenuGroups
        {
            get { return m_menuGroups; }
        }

        /// <summary>
        /// The collection of additional required descriptions for specific setting types.
        /// </summary>
        public Dictionary<string, string> AdditionalDescriptions
        {
            get { return m_additionalDescriptions; }
        }

        /// <summary>
        /// The command to save changes to the settings located in this menu group.
        /// </summary>
        public ICommand SaveCommand
        {
            get { return m_saveCommand; }
        }

        public event EventHandler OnSave;

        /// <summary>
        /// Initializes a new instance of <see cref="SettingsMenuGroupViewModel"/>
        /// </summary>
        /// <param name="device">The device associated with these settings.</param>
        /// <param name="menuGroup">The menu data that specifies this group.</param>
        /// <param name="settings">The collection of settings associated with this group. May be empty.</param>
        /// <param name="menuGroupViewModelFactory">The factory that is used to create menu group view models that are contained by this group, if any.</param>
        /// <param name="booleanMenuFieldViewModelFactory">The factory that is used to create boolean field view models that are contained by this group, if any.</param>
        public SettingsMenuGroupViewModel(IClientDevice device, FitMenuGroup menuGroup, IEnumerable<FitSetting> settings,
            Func<FitMenuGroup, IEnumerable<FitSetting>, SettingsMenuGroupViewModel> menuGroupViewModelFactory,
            Func<FitMenuField, FitSetting, string, BooleanMenuFieldViewModel> booleanMenuFieldViewModelFactory)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (menuGroup == null) throw new ArgumentNullException(nameof(menuGroup));
            if (menuGroupViewModelFactory == null) throw new ArgumentNullException(nameof(menuGroupViewModelFactory));
            if (booleanMenuFieldViewModelFactory == null) throw new ArgumentNullException(nameof(booleanMenuFieldViewModelFactory));

            m_device = device;
            m_menuGroup = menuGroup;
            m_saveCommand = new RelayCommand(SaveSettings);

            m_additionalDescriptions = new Dictionary<string, string>();
            m_menuFields = new List<ISettingsMenuField>();
            m_menuGroups = new List<SettingsMenuGroupViewModel>();

            if (m_menuGroup.ChildGroups != null)
            {
                foreach (var childGroup in m_menuGroup.ChildGroups)
                {
                    var groupVm = menuGroupViewModelFactory(childGroup, settings);
                    groupVm.OnSave += OnSubMenuSave;
                    m_menuGroups.Add(groupVm);
                }
            }

            if (m_menuGroup.ChildFields != null)
            {
                foreach (var menuField in m_menuGroup.ChildFields)
                {
                    var setting =
                        settings.FirstOrDefault(x => x.Type == menuField.Type && x.ValueType != FitValueType.Unknown);
                    if (setting == null || setting.ValueType != FitValueType.Bool) continue;
                    var descriptionIndicator = GetDescriptionIndicator(setting.Type);
                    var fieldVm = booleanMenuFieldViewModelFactory(menuField, setting, descriptionIndicator);
                    fieldVm.PropertyChanged += OnFieldPropertyChanged;
                    m_menuFields.Add(fieldVm);
                }
            }

            SetDisabledFields();
        }

        /// <summary>
        /// In the manual group, when exactly one option is on, that option is disabled so at least
        /// one manual option always stays selected. With zero, or two or more, options on, every
        /// option stays enabled.
        /// </summary>
        private void SetDisabledFields()
        {
            if (m_menuGroup.Index == 1) //Manual settings group
            {
                ISettingsMenuField enabledManual = null;
                var enableManual = false;
                foreach (var field in m_menuFields.OfType<BooleanMenuFieldViewModel>())
                {
                    field.IsEnabled = true;

                    if (!field.BoolValue) continue;
                    if (enabledManual == null)
                    {
                        enabledManual = field;
                        enableManual = true;
                    }
                    else
                    {
                        enableManual = false;
                    }
                }

                if (enableManual)
                {
                    enabledManual.IsEnabled = false;
                }
            }
        }

        private void OnFieldPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Contains("Value") matches both BoolValue and Value, so this runs twice per toggle.
            // The check is idempotent, so the second run is harmless.
            if (e.PropertyName.Contains("Value"))
                SetDisabledFields();
        }

        public void Dispose()
        {
            foreach (var group in m_menuGroups)
            {
                group.OnSave -= OnSubMenuSave;
            }
        }

        /// <summary>
        /// Get a list of all settings in this group recursively.
        /// </summary>
        /// <returns>A list of all settings underneath this group.</returns>
        public List<FitSetting> GetSettings()
        {
            var settings = new List<FitSetting>();
            foreach (var field in m_menuFields)
            {
                settings.Add(field.AsFitSetting());
            }

            foreach (var subGroup in m_menuGroups)
            {
                settings.AddRange(subGroup.GetSettings());
            }

            return settings;
        }

        private string GetDescriptionIndicator(FitSettingType settingType)
        {
            string indicator = null;

            // Get the indicator value for settings types which have restricted Link Global applicability but can still be set within it.
            switch (settingType)
            {
                case FitSettingType.BigRideSupport:
                case FitSettingType.FlexRideSupport:
                case FitSettingType.EdgeRideSupport:
                case FitSettingType.IndoorDataSyncSupport:
                {
                    var description = Resources.ApplicableToEdge;
                    if (m_additionalDescriptions.ContainsKey(description))
                    {
                        indicator = m_additionalDescriptions[description];
                    }
                    else
                    {
                        // Each new description gets one more asterisk than the number of existing
                        // ones: the first gets "*", the second "**". Types that share a
                        // description reuse its indicator.
                        for (int i = 0; i <= m_additionalDescriptions.Count; i++)
                        {
                            indicator += "*";
                        }

                        m_additionalDescriptions.Add(description, indicator);
                    }

                    break;
                }
                default:
                    // Default to null
                    break;
            }

            return indicator;
        }

        private void SaveSettings()
        {
            OnSave?.Invoke(this, new EventArgs());
        }

        private void OnSubMenuSave(object sender, EventArgs e)
        {
            OnSave?.Invoke(sender, e);
        }

        private const string DescriptionIndicator = "*";
        private readonly IClientDevice m_device;
        private readonly List<ISettingsMenuField> m_menuFields;
        private readonly List<SettingsMenuGroupViewModel> m_menuGroups;
        private readonly FitMenuGroup m_menuGroup;
        private readonly RelayCommand m_saveCommand;
        private readonly Dictionary<string, string> m_additionalDescriptions;
    }
}
