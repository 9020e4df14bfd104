/*
 * Dialog that deletes one device's sync folder contents under the shared application-data area and
 * reports the result as a device banner. The folder is built from the unit id: the
 * CommonApplicationData folder, then Dorleren, CoreService, Devices, the unit id and Sync.
 * Deleting removes top-level files first, then each subdirectory recursively, and logs each
 * failure without stopping. The user then sees a success, a warning for an empty folder, or an
 * error, and the dialog closes in every case.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using System.IO;
using System.Linq;
using NLog;
using System.Resources;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;

using DeviceModel = Dorleren.Omt.Express.Models.IClientDevice;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    public class ClearUploadCacheViewModel : DialogViewModelBase
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        private static readonly string ProgramDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        private static readonly string ApplicationFolderName = "CoreService";
        /// <summary>
        /// Per-device sync data lives at
        /// &lt;CommonApplicationData&gt;\Dorleren\CoreService\Devices\&lt;unitId&gt;\Sync.
        /// </summary>
        private static readonly string BaseServiceDataPath = Path.Combine(ProgramDataFolderPath, @"Dorleren", ApplicationFolderName);
        
        private readonly DeviceModel m_device;
        private readonly INotificationManager m_notificationManager;

        public IAsyncCommand DeleteCommand { get; }

        public RelayCommand CancelCommand { get; }

        /// <summary>
        /// Checks the disk on each read and does not raise change notifications, so bindings see a
        /// new value only when they query again.
        /// </summary>
        public bool HasSyncDirectory => Directory.Exists(GetSyncPath());

        public ClearUploadCacheViewModel(DeviceModel device, INotificationManager notificationManager)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));

            // AsyncCommand passes a CancellationToken, but DeleteCache never checks it, so a
            // delete cannot be cancelled once started.
            DeleteCommand = new AsyncCommand(DeleteCache);
            CancelCommand = new RelayCommand(CancelDialog);
        }

        private async Task DeleteCache(CancellationToken token)
        {
            try
            {
                // A missing or unreadable Sync folder makes both lookups return empty lists, so
                // that case reports the "nothing to clear" warning rather than an error.
                var hasUploadHistory = GetFiles().Any() || GetDirectories().Any();
                // The `&&` skips deletion when there is nothing to delete. The final else
                // therefore handles only history that exists but could not be fully deleted.
                if (hasUploadHistory && await ClearUploadHistory())
                {
                    var workCompleteNotification = NotificationBanner.CreateDeviceNotification(
                        NotificationType.WorkStatus,
                        NotificationDisplayType.Success,
                        Properties.Resources.ClearCacheSuccess,
                        m_device.UnitId
                    );

                    m_notificationManager.AddNotification(workCompleteNotification);
                } 
                else if (!hasUploadHistory)
                {
                    var noHistoryNotification = NotificationBanner.CreateDeviceNotification(
                        NotificationType.WorkStatus,
                        NotificationDisplayType.Warning,
                        Properties.Resources.ClearCacheWarning,
                        m_device.UnitId
                    );

                    m_notificationManager.AddNotification(noHistoryNotification);
                }
                else
                {
                    var errorNotification = NotificationBanner.CreateDeviceNotification(
                        NotificationType.WorkStatus,
                        NotificationDisplayType.Error,
                        Properties.Resources.ClearCacheFailed,
                        m_device.UnitId
                    );

                    m_notificationManager.AddNotification(errorNotification);
                }
            }
            catch
            {
                var errorNotification = NotificationBanner.CreateDeviceNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Error,
                    Properties.Resources.ClearCacheFailed,
                    m_device.UnitId
                );

                m_notificationManager.AddNotification(errorNotification);
            }
            finally
            {
                // The dialog closes whichever banner was shown, including after an exception.
                CloseDialog();
            }
        }

        /// <summary>
        /// Returns true only if every file and every subdirectory was deleted. One locked file
        /// gives false, although the other items are still removed.
        /// </summary>
        private async Task<bool> ClearUploadHistory()
        {
            var noIssues = true;

            try
            {
                // Files are deleted before directories; only files directly in Sync are handled
                // here, because nested content goes with its directory below.
                foreach (var file in GetFiles())
                {
                    try
                    {
                        var tmp = new FileInfo(file);
                        tmp.Delete();
                    }
                    catch (IOException exception)
                    {
                        Logger.Warn(exception, $"Failed to delete file at: {file}. It is open in another application.");

                        noIssues = false;
                    }
                    catch (UnauthorizedAccessException exception)
                    {
                        Logger.Warn(exception, $"Failed to delete file at: {file}. Unauthorized access.");

                        noIssues = false;
                    }
                    catch (Exception exception)
                    {
                        Logger.Warn(exception, $"Failed to delete file at: {file}.");

                        noIssues = false;
                    }
                }

                foreach (var folder in GetDirectories())
                {
                    try
                    {
                        // Passing true deletes the directory with all its contents; a failure
                        // anywhere inside is caught and counted as one failed folder.
                        Directory.Delete(folder, true);
                    }
                    catch (IOException exception)
                    {
                        Logger.Warn(exception, $"Failed to delete Sync directory at: {folder}. It is open in another application.");

                        noIssues = false;
                    }
                    catch (UnauthorizedAccessException exception)
                    {
                        Logger.Warn(exception, $"Failed to delete Sync directory at: {folder}. Unauthorized access.");

                        noIssues = false;
                    }
                    catch (Exception exception)
                    {
                        Logger.Warn(exception, $"Failed to delete Sync directory at: {folder}.");

                        noIssues = false;
                    }
                }

                return noIssues;
            }
            catch
            {
                return false;
            }
        }

        private IEnumerable<string> GetDirectories()
        {
            try
            {
                // Lists the immediate subdirectories only; a listing error is logged and treated
                // as an empty listing.
                return Directory.EnumerateDirectories(GetSyncPath());
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "Failed to get sync directories");

                return new List<string>();
            }
        }

        private IEnumerable<string> GetFiles()
        {
            try
            {
                // Lists only the files directly in Sync, not the files inside its subdirectories.
                return Directory.EnumerateFiles(GetSyncPath());
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "Failed to get sync files");

                return new List<string>();
            }
        }

        /// <summary>
        /// Example: unit 3000123456 with CommonApplicationData at C:\ProgramData gives
        /// C:\ProgramData\Dorleren\CoreService\Devices\3000123456\Sync.
        /// </summary>
        private string GetSyncPath()
        {
            return Path.Combine(GetDevicePath(m_device.UnitId), "Sync");
        }

        private static string GetDevicePath(uint unitId)
        {
            // The unit id is written in decimal with no padding, so the folder name is the id's
            // plain digits.
            return Path.Combine(BaseServiceDataPath, "Devices", unitId.ToString());
        }
    }
}
