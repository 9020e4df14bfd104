/*
 * Static helpers for the music feature: formatting durations, finding default folders to scan for
 * music, and routing the user to the music screen. NavigateToMusicAsync checks the device
 * connection and, when no music source is saved, picks one and stores it in user settings. The
 * user is prompted for a source only when iTunes is installed. It then navigates to the dashboard
 * and then to the music view.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Settings;
using NLog;

namespace Dorleren.Omt.Express.UI.Media
{
    public class MusicHelpers
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, IntPtr hToken, out string pszPath);

        /// <summary>
        /// Known-folder ID passed to SHGetKnownFolderPath by DefaultUserMusicFolders.
        /// </summary>
        public static readonly Guid DownloadsGuid = new Guid("374DE290-123F-4565-9164-39C4925E467B");
        
        public static string TimeSpanToString(TimeSpan timeSpan)
        {
            // TotalHours is truncated, so durations over a day keep counting hours. For example, 1
            // day 2 h 5 min 7 s gives 26:05:07, 3 min 7 s gives 3:07 and 7 s gives 0:07.
            var hours = (int) timeSpan.TotalHours;
            var minutes = timeSpan.Minutes;
            var seconds = timeSpan.Seconds;

            if (hours > 0)
                return $"{hours:0}:{minutes:00}:{seconds:00}";

            if (minutes > 0)
                return $"{minutes:0}:{seconds:00}";

            return $"0:{seconds:00}";
        }

        public static string TimeSpanToExtendedString(TimeSpan timeSpan)
        {
            var hours = (int) timeSpan.TotalHours;
            var minutes = timeSpan.Minutes;

            if (hours > 0)
            {
                // Seconds are dropped. For example, 2 h 1 min combines the Hours text formatted
                // with 2 and the singular Minute text.
                if (minutes > 0)
                    return $"{(hours == 1 ? Properties.Resources.Hour : string.Format(Properties.Resources.Hours, hours))}, {(minutes == 1 ? Properties.Resources.Minute : string.Format(Properties.Resources.Minutes, minutes))}";
                if (hours == 1)
                    return Properties.Resources.Hour;

                return string.Format(Properties.Resources.Hours, hours);
            }

            if (minutes > 0)
            {
                if (minutes == 1)
                    return Properties.Resources.Minute;
                
                return string.Format(Properties.Resources.Minutes, minutes);
            }

            // Durations under a minute, including zero, still report a single minute.
            return Properties.Resources.Minute;
        }

        public static List<string> DefaultUserMusicFolders()
        {
            var returnList = new List<string> {Environment.GetFolderPath(Environment.SpecialFolder.MyMusic)};
            try
            {
                // A negative HRESULT means failure, and then only MyMusic is returned. An
                // exception from the native call is logged and likewise leaves just MyMusic.
                if (SHGetKnownFolderPath(DownloadsGuid, 0, IntPtr.Zero, out var downloadsFolder) >= 0 && !string.IsNullOrWhiteSpace(downloadsFolder))
                    returnList.Add(downloadsFolder);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Unable to retrieve Downloads location.");
            }
            Logger.Debug("Found these for default folders " + string.Join(",", returnList));

            return returnList;
        }

        /// <summary>
        /// If required and we are connected to a device, prompts the user to select a music source and then navigates to the Music Activity.
        /// </summary>
        public static async Task NavigateToMusicAsync(IClientDevice device, IDeviceService deviceService, INavigationService navigationService,
            Func<MultipleFolderPickerViewModel, MusicSourceSelectionViewModel> musicSourceVmFactory, 
            Func<IClientDevice, Owned<MultipleFolderPickerViewModel>> pickerFactory)
        {
            // When the device isn't ready, the not-connected modal is shown. A false result
            // aborts, while a true one lets navigation continue anyway.
            if (!await device.IsCommunicationReadyAsync(deviceService)
                && !navigationService.ShowModal<NotConnectedViewModel>())
            {
                return;
            }
            
            var settings = await SettingsManager.GetAsync<UserSettings>();
            if (!settings.MusicSource.HasValue)
            {
                // Without iTunes, the source is set to Manual with no prompt.
                MusicSource? selectedSource = MusicSource.Manual;

                if (RegistryUtil.IsApplicationInstalled("iTunes"))
                {
                    var selectionVm = musicSourceVmFactory(pickerFactory(device).Value);

                    selectedSource = navigationService.ShowModal(selectionVm);
                    // A null result means the selection was dismissed, so nothing is saved, no
                    // navigation happens, and the prompt appears again on the next call.
                    if (selectedSource == null)
                        return;
                }

                settings.MusicSource = selectedSource;
                await SettingsManager.SetAsync(settings);
            }

            navigationService.NavigateToDashboard(device);
            navigationService.Navigate<MusicViewModel>();
        }
    }
}
