/*
 * Hosts the settings dialog as a list of pages and saves them together. Loading starts inside the
 * constructor: it reads the user settings, then adds the general, schedule and proxy pages. A
 * music page follows only when a music source is stored, and the about page comes last. Saving
 * runs every page's SaveSettingsAsync concurrently and closes the dialog whether or not saving
 * failed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Settings;
using GalaSoft.MvvmLight.Command;
using NLog;

namespace Dorleren.Omt.Express.UI.Settings
{
    /// <summary>
    /// ViewModel for the settings view
    /// </summary>
    public class SettingsViewModel : DialogViewModelBase
    {
        private readonly GeneralSettingsViewModel m_generalSettingsViewModel;
        private readonly ScheduleViewModel m_scheduleViewModel;
        private readonly ProxyViewModel m_proxyViewModel;
        private readonly AboutViewModel m_aboutViewModel;
        private readonly Func<MusicSource, MusicSettingsViewModel> m_musicSettingsVmFunc;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public ObservableCollection<ISettingsPage> SettingsPages { get; }
        public ICommand CancelCommand { get; }
        public ICommand SaveCommand { get; }
        public TaskAdapter LoadDataTaskAdapter { get; }

        public SettingsViewModel(GeneralSettingsViewModel generalViewModel,
                                 ScheduleViewModel scheduleViewModel,
                                 ProxyViewModel proxyViewModel,
                                 AboutViewModel aboutViewModel,
                                 Func<MusicSource, MusicSettingsViewModel> musicSettingsVmFunc)
        {
            m_generalSettingsViewModel = generalViewModel ?? throw new ArgumentNullException(nameof(generalViewModel));
            m_scheduleViewModel = scheduleViewModel ?? throw new ArgumentNullException(nameof(scheduleViewModel));
            m_proxyViewModel = proxyViewModel ?? throw new ArgumentNullException(nameof(proxyViewModel));
            m_aboutViewModel = aboutViewModel ?? throw new ArgumentNullException(nameof(aboutViewModel));
            m_musicSettingsVmFunc = musicSettingsVmFunc ?? throw new ArgumentNullException(nameof(musicSettingsVmFunc));

            SettingsPages = new ObservableCollection<ISettingsPage>();
            CancelCommand = new RelayCommand(CancelDialog);
            SaveCommand = new AsyncCommand(OnSaveAsync);
            // The load task starts here without being awaited; the adapter holds it, and pages
            // appear in SettingsPages as the task adds them.
            LoadDataTaskAdapter = new TaskAdapter(LoadDataAsync());
        }

        private async Task LoadDataAsync()
        {
            UserSettings menuSettings = null;
            try
            {
                menuSettings = await SettingsManager.GetAsync<UserSettings>();
            }
            catch (Exception e)
            {
                // A read failure is only logged; menuSettings stays null, which drops the music
                // page while the other pages are still added.
                Logger.Error(e, "Error loading user settings.");
            }

            SettingsPages.Add(m_generalSettingsViewModel);
            SettingsPages.Add(m_scheduleViewModel);
            SettingsPages.Add(m_proxyViewModel);

            if (menuSettings?.MusicSource != null)
                SettingsPages.Add(m_musicSettingsVmFunc(menuSettings.MusicSource.Value));
            SettingsPages.Add(m_aboutViewModel);
        }

        private async Task OnSaveAsync(CancellationToken token)
        {
            try
            {
                // Pages save concurrently; awaiting WhenAll rethrows only the first failure, so
                // only that one is logged, and the dialog still closes afterwards.
                await Task.WhenAll(SettingsPages.Select(i => i.SaveSettingsAsync()));
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to save user settings.");
            }
            
            CloseDialog();
        }
    }
}
