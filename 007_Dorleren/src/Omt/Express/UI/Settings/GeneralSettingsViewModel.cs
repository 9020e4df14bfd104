/*
 * Copies three start-up and background flags from the user settings into bindable properties when
 * the view model is created. They are written back only when SaveSettingsAsync is called; changing
 * a property on its own saves nothing.
 */
using System.Threading.Tasks;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Service.Settings;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Settings
{
    /// <summary>
    /// The general page of the settings: when the program starts and whether it keeps running in
    /// the background, read from and saved to the user's settings.
    /// </summary>
    public class GeneralSettingsViewModel : ViewModelBase, ISettingsPage
    {
        private bool m_launchExpressWithWindows;
        private bool m_launchExpressOnDeviceConnection;
        private bool m_runExpressInBackground;

        public GeneralSettingsViewModel()
        {
            // Loading starts in the constructor; until it finishes, or when no settings are
            // stored, all three flags read false.
            LoadTask = new TaskAdapter(LoadAsync());
        }

        public string Title => Resources.Settings;

        public TaskAdapter LoadTask { get; }

        public bool LaunchExpressWithWindows
        {
            get => m_launchExpressWithWindows;
            set => Set(ref m_launchExpressWithWindows, value);
        }

        public bool LaunchExpressOnDeviceConnection
        {
            get => m_launchExpressOnDeviceConnection;
            set => Set(ref m_launchExpressOnDeviceConnection, value);
        }

        public bool RunExpressInBackground
        {
            get => m_runExpressInBackground;
            set => Set(ref m_runExpressInBackground, value);
        }

        public async Task SaveSettingsAsync()
        {
            // The stored settings are read again and only these three fields are replaced, so the
            // other user settings stored with them are kept.
            var settings = await SettingsManager.GetAsync<UserSettings>();
            settings.LaunchExpressWithWindows = LaunchExpressWithWindows;
            settings.LaunchExpressOnDeviceConnection = LaunchExpressOnDeviceConnection;
            settings.RunExpressInBackground = RunExpressInBackground;
            await SettingsManager.SetAsync(settings);
        }

        private async Task LoadAsync()
        {
            var settings = await SettingsManager.GetAsync<UserSettings>();
            // When no settings are stored, the properties keep their default values.
            if (settings == null)
            {
                return;
            }

            // Assigning through the properties raises change notifications, so bound controls
            // follow the loaded values.
            LaunchExpressWithWindows = settings.LaunchExpressWithWindows;
            LaunchExpressOnDeviceConnection = settings.LaunchExpressOnDeviceConnection;
            RunExpressInBackground = settings.RunExpressInBackground;
        }
    }
}
