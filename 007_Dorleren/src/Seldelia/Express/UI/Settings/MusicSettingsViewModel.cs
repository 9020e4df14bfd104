/*
 * A settings page view model that holds the chosen music source and writes it into the stored user
 * settings when the page is saved.
 */
namespace Dorleren.Omt.Express.UI.Settings
{
    using System.Threading.Tasks;
    using Express.Properties;
    using GalaSoft.MvvmLight;
    using Service.Settings;

    public class MusicSettingsViewModel : ViewModelBase, ISettingsPage
    {
        public MusicSource SelectedMusicSource { get; set; }

        public string Title => Resources.Music;

        public MusicSettingsViewModel(MusicSource musicSource)
        {
            SelectedMusicSource = musicSource;
        }

        public async Task SaveSettingsAsync()
        {
            var settings = await SettingsManager.GetAsync<UserSettings>();

            // Writes to the settings store only when the value differs, so saving an unchanged
            // page costs a read but no write.
            if (settings.MusicSource != SelectedMusicSource)
            {
                settings.MusicSource = SelectedMusicSource;
                await SettingsManager.SetAsync(settings);
            }
        }
    }
}
