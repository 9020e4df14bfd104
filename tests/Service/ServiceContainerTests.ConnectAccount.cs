using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Sync;
using Dorleren.Omt.Service.Update;
using Networking;
using Networking.OAuth;
using Tests.DeviceManagement;
using Xunit;

namespace Tests.Service
{
    /// <summary>
    /// Jobs of the stand-in server's account (accounts.json), signed in as the Connect sign-in does: the ticket that the
    /// account's sign-in page hands back, exchanged for its tokens.
    /// </summary>
    public partial class ServiceContainerTests
    {
        [Fact]
        public async Task ASignedInSyncDeliversTheQueuedWorkoutAndARestoredBackupAndAcknowledgesThem()
        {
            // The listed unit, also taking workouts (FIT_TYPE_5) from Connect.
            await _container.Resolve<global::DeviceManagement.IDeviceService>().StartAsync();
            DeviceServiceTests.WriteVirtualDevice("service", ListedDeviceXml.Replace("<DataType><Name>Trips</Name>",
                "<DataType><Name>FIT_TYPE_5</Name><File><Specification><Identifier>FIT</Identifier></Specification><Location><Path>Dorleren/Workouts</Path>" +
                "<FileExtension>FIT</FileExtension></Location><TransferDirection>InputOutput</TransferDirection></File></DataType><DataType><Name>Trips</Name>"), ListedUnit);
            IDetailedDevice device = null;
            for (var i = 0; i < 100 && device == null; i++)
            {
                await Task.Delay(50);
                device = await _container.Resolve<IDeviceService>().GetAttachedDeviceAsync(ListedUnit);
            }

            var unitId = new UnitId(ListedUnit);
            var auth = await _container.Resolve<ITicketExchanger>().GetConnectAuthAsync(new ServiceTicket("ST-stand-in-account", "https://sso.example/"));
            _container.Resolve<IAuthManager>().AddNewAuth(unitId, auth, null);

            // The stand-in keeps one backup of the unit's model (backups.json): restoring it queues its trips file.
            var backups = _container.Resolve<Func<UnitId, global::Networking.Connect.IDeviceBackupService>>()(unitId);
            Assert.True(await backups.GetBackupSummaryAsync());
            await backups.RestoreBackupAsync(Assert.Single(await backups.GetCompatibleBackupsAsync()));

            var sync = _container.Resolve<IOperationService>().StartSyncDownload(new SyncRequest { Device = device });
            Assert.Equal(2, await _container.Resolve<IOperationManager>().GetTask<int>(sync.Token));

            var io = _container.Resolve<IDeviceIO>();
            Assert.StartsWith("workout_", Path.GetFileName(Assert.Single(io.EnumerateInternal(device.MountPoint, Path.Combine("Dorleren", "Workouts"), false))));
            var trips = Assert.Single(io.EnumerateInternal(device.MountPoint, Path.Combine("Dorleren", "Trips"), false));
            Assert.Equal(new FileInfo(Path.Combine(_server.DataFolder, "files", "trips-backup.db")).Length, io.FileSizeInternal(device.MountPoint, trips));
            Assert.Empty((await _container.Resolve<IUpdateService>().GetConnectQueueAsync(device)).Queue);
        }
    }
}
