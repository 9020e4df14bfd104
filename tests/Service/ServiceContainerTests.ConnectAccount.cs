using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Consent;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Sync;
using Dorleren.Omt.Service.Update;
using Networking;
using Networking.Omt;
using Networking.OAuth;
using Tests.DeviceManagement;
using Tests.DeviceXmlUtil;
using Xunit;

namespace Tests.Service
{
    /// <summary>
    /// Jobs of the stand-in server's account (accounts.json), signed in as the program's sign-ins do: the ticket that the
    /// account's sign-in page hands back, exchanged for its Connect tokens or, for a marine customer, its IT tokens.
    /// </summary>
    public partial class ServiceContainerTests
    {
        /// <summary>The chartplotter that the stand-in server's data marks as a marine unit (units.json).</summary>
        private const uint MarineUnit = 3987650004;

        /// <summary>
        /// Each read builds a new ticket with the same values as the one used in
        /// ConnectUpdatesTests.
        /// </summary>
        private static ServiceTicket AccountTicket => new ServiceTicket("ST-stand-in-account", "https://sso.example/");

        /// <summary>
        /// Exchanges the ticket for Connect auth and stores it under the given unit id.
        /// </summary>
        private async Task SignInAsync(UnitId unitId) =>
            _container.Resolve<IAuthManager>().AddNewAuth(unitId, await _container.Resolve<ITicketExchanger>().GetConnectAuthAsync(AccountTicket), null);

        [Fact]
        public async Task ASignedInSyncDeliversTheQueuedWorkoutAndARestoredBackupAndAcknowledgesThem()
        {
            // The listed unit, also taking workouts (FIT_TYPE_5) from Connect.
            var device = await AttachAsync(ListedUnit, ListedDeviceXml.Replace("<DataType><Name>Trips</Name>",
                "<DataType><Name>FIT_TYPE_5</Name><File><Specification><Identifier>FIT</Identifier></Specification><Location><Path>Dorleren/Workouts</Path>" +
                "<FileExtension>FIT</FileExtension></Location><TransferDirection>InputOutput</TransferDirection></File></DataType><DataType><Name>Trips</Name>"));
            var unitId = new UnitId(ListedUnit);
            await SignInAsync(unitId);

            // The stand-in keeps one backup of the unit's model (backups.json): restoring it queues its trips file.
            var backups = _container.Resolve<Func<UnitId, global::Networking.Connect.IDeviceBackupService>>()(unitId);
            // The backup summary call must succeed before the compatible backups are listed.
            Assert.True(await backups.GetBackupSummaryAsync());
            await backups.RestoreBackupAsync(Assert.Single(await backups.GetCompatibleBackupsAsync()));

            var sync = _container.Resolve<IOperationService>().StartSyncDownload(new SyncRequest { Device = device });
            // The sync's task result counts the delivered files: 2, the workout and the restored
            // trips file.
            Assert.Equal(2, await _container.Resolve<IOperationManager>().GetTask<int>(sync.Token));

            var io = _container.Resolve<IDeviceIO>();
            Assert.StartsWith("workout_", Path.GetFileName(Assert.Single(io.EnumerateInternal(device.MountPoint, Path.Combine("Dorleren", "Workouts"), false))));
            var trips = Assert.Single(io.EnumerateInternal(device.MountPoint, Path.Combine("Dorleren", "Trips"), false));
            // The trips file on the device must be exactly as long as trips-backup.db in the
            // server's data.
            Assert.Equal(new FileInfo(Path.Combine(_server.DataFolder, "files", "trips-backup.db")).Length, io.FileSizeInternal(device.MountPoint, trips));
            // An empty queue shows that both delivered items were acknowledged.
            Assert.Empty((await _container.Resolve<IUpdateService>().GetConnectQueueAsync(device)).Queue);
        }

        [Fact]
        public async Task ASyncFileTheDeviceHasNoPlaceForIsNeitherRecordedCompletedNorAcknowledged()
        {
            // The listed unit without its trips data type, so a restored trips file has nowhere to go.
            var device = await AttachAsync(ListedUnit, ListedDeviceXml.Replace("<DataType><Name>Trips</Name>" + TripsFile("OutputFromUnit") + TripsFile("InputToUnit") + "</DataType>", ""));
            var unitId = new UnitId(ListedUnit);
            await SignInAsync(unitId);
            var backups = _container.Resolve<Func<UnitId, global::Networking.Connect.IDeviceBackupService>>()(unitId);
            await backups.RestoreBackupAsync(Assert.Single(await backups.GetCompatibleBackupsAsync()));
            var updates = _container.Resolve<IUpdateService>();
            var restored = (await updates.GetConnectQueueAsync(device)).Queue.Single(i => i.DeviceDataType == "Trips").MessageId;
            // Reads the device's CompletedUpdates list from its data store; a missing list counts
            // as empty.
            async Task<IList<string>> CompletedAsync() => (await _container.Resolve<IDeviceService>().GetDataStoreAsync(
                new GetDataStoreRequest { Device = device, DataStoreId = "Dorleren.Omt.Service.Update.CompletedUpdates" })).DataStore.GetStringList("CompletedUpdates") ?? new List<string>();
            // Taken before the sync, so that Except below yields only the entries the sync added.
            var before = await CompletedAsync();

            var sync = _container.Resolve<IOperationService>().StartSyncDownload(new SyncRequest { Device = device });
            // The sync task is expected to fault; any exception type is accepted.
            await Assert.ThrowsAnyAsync<Exception>(() => _container.Resolve<IOperationManager>().GetTask<int>(sync.Token));

            // Completed entries take the form "ConnectItem.{id} - ...", and no new one may exist
            // for the restored item.
            Assert.DoesNotContain((await CompletedAsync()).Except(before), id => id.StartsWith($"ConnectItem.{restored} - "));
            Assert.Contains((await updates.GetConnectQueueAsync(device)).Queue, i => i.MessageId == restored);
            // The other tests find the queue as it was.
            await _container.Resolve<Func<UnitId, global::Networking.Connect.IDeviceService>>()(unitId).AckDownloadAsync(restored);
        }

        [Fact]
        public async Task TheAccountsUploadConsentRevokedAndGrantedShowsInTheNextRead()
        {
            var unitId = new UnitId(ListedUnit);
            await SignInAsync(unitId);
            // The device scope is built from the listed XML, with a mass storage mount point at
            // "/".
            using (var scope = _container.BeginDeviceScope(new DorlerenDevice(global::DeviceXmlUtil.Serializer.Deserialize(ListedDeviceXml), null, 1, 1,
                new MassStorageMountPoint(ListedUnit, "/", null, null))))
            {
                // As the upload consent dialog sends it: the text it showed, then the answer (accounts.json has it granted).
                var consents = scope.Resolve<IConsentService>();
                // The consent text is fetched once and sent with both the revoke and the grant.
                var content = await consents.GetContentAsync(ConsentType.ConnectUpload, ConsentState.Granted);
                Assert.True((await consents.SetConsentAsync(new SetConsentRequest(ConsentType.ConnectUpload, false, content))).Success);
                Assert.Equal(ConsentState.Revoked, await consents.GetConsentAsync(ConsentType.ConnectUpload, false));

                Assert.True((await consents.SetConsentAsync(new SetConsentRequest(ConsentType.ConnectUpload, true, content))).Success);
                Assert.Equal(ConsentState.Granted, await consents.GetConsentAsync(ConsentType.ConnectUpload, false));
            }
        }

        [Fact]
        public async Task AMarineUnitIsAccountBasedAndItsSignedInCustomerListsTheChartsItHolds()
        {
            // Replace swaps every occurrence of the sample's unit id and part number for the
            // marine ones.
            var device = await AttachAsync(MarineUnit, DeviceXmlSample.Xml.Replace("3912345678", MarineUnit.ToString()).Replace("006-B1234-00", "006-B6000-00"));
            File.Delete(Path.Combine(DeviceServiceTests.VirtualDevicesPath, MarineUnit + ".json"));
            Assert.True(((IBasicCapabilities)device.Capabilities).IsAccountBased);

            // The marine sign-in: the customer's token for the ticket, then the unit registered to the customer as adding it does.
            var auth = await _container.Resolve<ITicketExchanger>().GetITAuthAsync(AccountTicket);
            _container.Resolve<IAuthManager>().AddExistingAuth(auth);
            var customer = new CustomerGuid(auth.CustomerId);
            // The customer id from the auth is used for the registration and for the chart query.
            await _container.Resolve<Func<CustomerGuid, IMarineAccountService>>()(customer).RegisterDevicesToCustomerAsync(new long[] { MarineUnit });

            // The chart list must hold one chart, compatible with a device on the account and
            // downloadable.
            var charts = await _container.Resolve<Func<CustomerGuid, IMarineChartService>>()(customer).GetChartsForCustomerAsync("en-US");
            var chart = Assert.Single(charts.Charts);
            Assert.Equal("CHART-US-001", chart.SellableChartRegionId);
            Assert.True(chart.IsCompatibleToAnyDeviceOnAccount);
            Assert.True(charts.CustomerAccountStatus.CanDownload);
        }
    }
}
