/*
 * Dialog view model that lists the backups compatible with the current device and lets the user
 * restore or delete one. Loading starts in the constructor and runs inside a TaskAdapter exposed
 * as LoadTask. Restore and delete each ask for confirmation in a modal MessageViewModel and then
 * call the backup service. After that they either close the dialog or start a fresh load. IsBusy
 * stays set for the whole of each command, and CanClose turns false while it is set.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Sync;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;
using GalaSoft.MvvmLight.Command;
using Networking.Connect;
using Networking.Connect.Dto.DeviceBackupService;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IDeviceService = Dorleren.Omt.Service.Device.IDeviceService;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    public class DeviceBackupViewModel : DialogViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IClientDevice _device;
        private readonly IDeviceBackupService _deviceBackupService;
        private readonly INavigationService _navigationService;
        private readonly IDeviceService _deviceService;
        private readonly IClientSyncHelper _clientSyncHelper;

        /// <summary>
        /// Starts as an empty array rather than null, so LoadAsync can read its Length before the
        /// first fetch.
        /// </summary>
        private DeviceBackup[] _deviceBackups;

        private TaskAdapter _loadTask;
        private bool _isBusy;

        public TaskAdapter LoadTask
        {
            get { return _loadTask; }
            private set { Set(ref _loadTask, value, false); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            private set { Set(ref _isBusy, value, false); }
        }

        public string DeviceName => _device.FriendlyName;
        public DeviceBackup[] DeviceBackups
        {
            get { return _deviceBackups; }
            set { Set(ref _deviceBackups, value, false); }
        }
        public AsyncCommand<DeviceBackup> RestoreCommand { get; }
        public AsyncCommand<DeviceBackup> DeleteCommand { get; }
        public RelayCommand CancelCommand { get; }

        /// <summary>
        /// While a restore or delete runs, the dialog reports that it cannot close.
        /// </summary>
        public override bool CanClose => !IsBusy;

        public DeviceBackupViewModel(IClientDevice device, IDeviceBackupService deviceBackupService, INavigationService navigationService, IDeviceService deviceService, IClientSyncHelper clientSyncHelper)
        {
            _device = device;
            _deviceBackupService = deviceBackupService;
            _navigationService = navigationService;
            _deviceService = deviceService;
            _clientSyncHelper = clientSyncHelper;
            _deviceBackups = Array.Empty<DeviceBackup>();

            RestoreCommand = new AsyncCommand<DeviceBackup>(RestoreAsync);
            DeleteCommand = new AsyncCommand<DeviceBackup>(DeleteAsync);
            CancelCommand = new RelayCommand(CancelDialog);
            // Assigns the field directly, so no change notification is raised during construction;
            // the load begins at once and its adapter gets the long minimum execution time.
            _loadTask = new TaskAdapter(LoadAsync(), UiConstants.MiniumExecutionTimeLong);
        }

        private async Task LoadAsync()
        {
            // Clears any earlier list first, so a reload never shows stale backups; if the fetch
            // then fails, the list stays empty and the failure is only logged.
            if (DeviceBackups.Length > 0)
            {
                DeviceBackups = Array.Empty<DeviceBackup>();
            }
            try
            {
                DeviceBackups = await _deviceBackupService.GetCompatibleBackupsAsync();
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, $"Failed to retrieve compatible device backups for {_device.UnitId}");
            }
        }

        private async Task RestoreAsync(DeviceBackup backup, CancellationToken _)
        {
            // Set before the confirmation appears, so the dialog cannot close while the user is
            // still deciding.
            IsBusy = true;

            try
            {
                // Continues when the device is ready to communicate; otherwise shows the
                // not-connected modal and stops unless that modal returns true.
                if (!await _device.IsCommunicationReadyAsync(_deviceService) && !_navigationService.ShowModal<NotConnectedViewModel>(true))
                {
                    return;
                }

                var messageViewModel = new MessageViewModel
                {
                    Header = Resources.RestoreDeviceBackupTitle,
                    SubHeader = string.Format(Resources.DeviceNameLastSync, DeviceName, backup.Date.ToShortDateString()),
                    Body = string.Format(Resources.RestoreDeviceBackupBody, DeviceName),
                    AcceptText = Resources.Restore,
                    CancelText = Resources.Cancel
                };

                // Declining the confirmation ends the command with the backup untouched.
                if (!_navigationService.ShowModal(messageViewModel))
                {
                    return;
                }

                try
                {
                    await _deviceBackupService.RestoreBackupAsync(backup);
                    // A sync of this device is started and awaited after the restore, before the
                    // dialog closes.
                    await _clientSyncHelper.StartSyncAsync(new ClientSyncRequest { Device = _device });
                    // Cleared before CloseDialog so CanClose already reports true when the dialog
                    // closes.
                    IsBusy = false;
                    CloseDialog();
                    _navigationService.GoBackToDashboard();
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, $"Failed to restore backup {backup.DeviceBackupId} for {_device.UnitId}");
                    // On failure the dialog stays open and the backup list is reloaded with the
                    // short minimum time.
                    LoadTask = new TaskAdapter(LoadAsync(), UiConstants.MiniumExecutionTimeShort);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task DeleteAsync(DeviceBackup backup, CancellationToken _)
        {
            IsBusy = true;

            try
            {
                var messageViewModel = new MessageViewModel
                {
                    Header = Resources.RemoveDeviceBackupTitle,
                    SubHeader = string.Format(Resources.DeviceNameLastSync, DeviceName, backup.Date.ToShortDateString()),
                    Body = Resources.RemoveDeviceBackupBody,
                    AcceptText = Resources.Remove,
                    CancelText = Resources.Cancel
                };

                if (!_navigationService.ShowModal(messageViewModel))
                {
                    return;
                }

                try
                {
                    await _deviceBackupService.DeleteBackupAsync(backup);
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, $"Failed to delete backup {backup.DeviceBackupId} for {_device.UnitId}");
                }
                finally
                {
                    // In finally, so the list is refreshed whether the deletion succeeded or its
                    // failure was only logged.
                    LoadTask = new TaskAdapter(LoadAsync(), UiConstants.MiniumExecutionTimeShort);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
