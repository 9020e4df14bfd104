/*
 * Backs the backup section with three pieces of state: a backup folder held in application
 * settings, a per-device always-backup flag in the device settings, and a command that opens the
 * backup modal. Changing the folder saves the application settings at once. Changing the flag
 * persists the device through the repository without waiting for it.
 */
using System;
using System.Windows.Forms;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    /// <summary>
    /// The backup section of the utilities tab: where backups go on this computer, whether the
    /// device is always backed up on sync, and the device's backups.
    /// </summary>
    public class BackupViewModel : ViewModelBase
    {
        private readonly IClientDevice m_device;
        private readonly IDeviceRepository m_deviceRepository;

        public BackupViewModel(IClientDevice device, IDeviceRepository deviceRepository, INavigationService navigationService)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            if (navigationService == null)
            {
                throw new ArgumentNullException(nameof(navigationService));
            }

            // The navigation service is used only inside this lambda, so it is null-checked above
            // instead of being stored.
            BackupCommand = new RelayCommand(() => navigationService.ShowModal<DeviceBackupViewModel>());
            BrowseCommand = new RelayCommand(Browse);
        }

        public ICommand BackupCommand { get; }

        public ICommand BrowseCommand { get; }

        /// <summary>
        /// The folder under which each device's backups are kept; the program's default until one
        /// is chosen.
        /// </summary>
        public string BackupPath
        {
            get => BackupUtil.GetBaseBackupPath();
            set
            {
                // Saving on every assignment persists the folder immediately. The raised change
                // makes bindings read the getter again.
                Properties.Settings.Default.BackupPath = value;
                Properties.Settings.Default.Save();
                RaisePropertyChanged(() => BackupPath);
            }
        }

        public bool ShouldAlwaysBackup
        {
            get => m_device.Settings.ShouldAlwaysBackup;
            set
            {
                m_device.Settings.ShouldAlwaysBackup = value;
                RaisePropertyChanged(() => ShouldAlwaysBackup);
                // This call is not awaited, so the flag changes in memory and in the UI before the
                // repository update finishes. This setter never sees a failure of that update.
                _ = m_deviceRepository.UpdateDeviceAsync(m_device);
            }
        }

        private void Browse()
        {
            // The dialog opens at the current folder. Only OK replaces the folder, and the using
            // block disposes the dialog in every case.
            using (var dialog = new FolderBrowserDialog { SelectedPath = BackupPath })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    BackupPath = dialog.SelectedPath;
                }
            }
        }
    }
}
