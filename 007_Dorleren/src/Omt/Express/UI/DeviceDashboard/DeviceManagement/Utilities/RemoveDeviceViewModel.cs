/*
 * Removes a device through the device repository and then, when RemoveBackups is set, deletes each
 * of its backup folders that exists before closing the dialog. The delete command runs this
 * asynchronously, while the cancel command closes through CancelDialog without removing anything.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using NLog;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    /// <summary>
    /// Dialog that removes a device from the program's device list and, when asked, deletes its
    /// backups on this computer. The dialog closes with true once the device is removed.
    /// </summary>
    public class RemoveDeviceViewModel : DialogViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IClientDevice m_device;
        private readonly IDeviceRepository m_deviceRepository;

        public IAsyncCommand DeleteCommand { get; }

        public RelayCommand CancelCommand { get; }

        /// <summary>
        /// Whether the device's backup folders are deleted with it.
        /// </summary>
        public bool RemoveBackups { get; set; }

        public RemoveDeviceViewModel(IClientDevice device, IDeviceRepository deviceRepository)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));

            DeleteCommand = new AsyncCommand(RemoveDeviceAsync);
            CancelCommand = new RelayCommand(CancelDialog);
        }

        /// <summary>
        /// The repository removal runs first, so if it throws, no backup is touched and the dialog
        /// stays open.
        /// </summary>
        private async Task RemoveDeviceAsync(CancellationToken token)
        {
            await m_deviceRepository.RemoveDeviceAsync(m_device);

            if (RemoveBackups)
            {
                foreach (var path in BackupUtil.GetAllBackupPaths(m_device))
                {
                    try
                    {
                        if (Directory.Exists(path))
                        {
                            // The recursive flag deletes the folder with all its files and
                            // subfolders; without it, a non-empty backup folder would throw.
                            Directory.Delete(path, true);
                        }
                    }
                    catch (Exception exception)
                    {
                        // A folder that cannot be deleted is only logged, so the remaining paths
                        // are still tried and the dialog still closes.
                        Logger.Warn(exception, $"Failed to delete the backups at: {path}.");
                    }
                }
            }

            CloseDialog();
        }
    }
}
