/*
 * Reads, restores and deletes a unit's Connect backups, with every path built from the client's
 * UnitId.
 */
using System.Threading.Tasks;
using Networking.Connect.Dto.DeviceBackupService;

namespace Networking.Connect
{
    /// <summary>
    /// The backups of a unit's settings kept by Connect.
    /// </summary>
    public interface IDeviceBackupService
    {
        Task<bool> GetBackupSummaryAsync();

        Task<DeviceBackup[]> GetCompatibleBackupsAsync();

        Task RestoreBackupAsync(DeviceBackup backup);

        Task DeleteBackupAsync(DeviceBackup backup);
    }

    public class DeviceBackupService : ConnectClient, IDeviceBackupService
    {
        public DeviceBackupService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        public Task<bool> GetBackupSummaryAsync() => GetAsync<bool>($"device-backup-service/devices/{UnitId}/summary");

        /// <summary>
        /// A null answer becomes an empty array, so callers can enumerate the result without a null
        /// check.
        /// </summary>
        public async Task<DeviceBackup[]> GetCompatibleBackupsAsync() =>
            await GetAsync<DeviceBackup[]>($"device-backup-service/devices/{UnitId}/backups").ConfigureAwait(false) ?? new DeviceBackup[0];

        /// <summary>
        /// The POST body is the whole backup object, and the typed result is dropped by returning
        /// the Task&lt;object&gt; as a plain Task.
        /// </summary>
        public Task RestoreBackupAsync(DeviceBackup backup) => PostAsync<object>($"device-backup-service/devices/{UnitId}/restores", backup);

        /// <summary>
        /// Only the backup's DeviceBackupId is used, in the path.
        /// </summary>
        public Task DeleteBackupAsync(DeviceBackup backup) => DeleteAsync($"device-backup-service/devices/{UnitId}/backups/{backup.DeviceBackupId}");
    }
}
