/*
 * Builds the service container the way the program does, then adds a null logger factory, the
 * device, subscription and analytics registrations and a window-event provider that needs no
 * window. It exercises that container against virtual devices. Those devices are files in a folder
 * shared with the device tests, which is why the class joins their collection and Dispose deletes
 * the files it wrote. Tests attach the listed unit by writing its XML and polling the device
 * service. They then drive updates, sync, backup and restore through the operation service and
 * check the device's file system through the device IO. Each test instance builds its own
 * container and disposes it afterwards.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Service;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Update.Software;
using Tests.DeviceXmlUtil;
using Dorleren.Omt.Service.Update;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Networking;
using Tests.DeviceManagement;
using Tests.Networking;
using Xunit;

namespace Tests.Service
{
    /// <summary>
    /// The service layer through the container as the program builds it: ServiceMain's registrations, the networking
    /// module pointed at the stand-in server and the registrations App adds beside them; the devices are virtual ones.
    /// </summary>
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public partial class ServiceContainerTests : IClassFixture<StandInServerFixture>, IDisposable
    {
        /// <summary>The unit that the stand-in server's data lists (units.json, software.json).</summary>
        private const uint ListedUnit = 3987654321;

        /// <summary>
        /// Derived from the shared sample XML by string replacement: the unit ID, part number and
        /// software version are swapped, and three data types are inserted before UpdateFile
        /// (activity files read from the unit, the trips database in both directions, and firmware
        /// files written to it). UpdateFile also gains a path and file name. String.Replace changes
        /// nothing when a search string is absent, so editing the sample can silently drop any of
        /// these edits.
        /// </summary>
        private static readonly string ListedDeviceXml = DeviceXmlSample.Xml.Replace("3912345678", ListedUnit.ToString())
            .Replace("006-B1234-00", "006-B3113-00").Replace("<SoftwareVersion>520<", "<SoftwareVersion>2.50<")
            .Replace("<UpdateFile>", "<DataType><Name>FIT_TYPE_4</Name><File><Specification><Identifier>FIT</Identifier></Specification>" +
                "<Location><Path>Dorleren/Activity</Path><FileExtension>FIT</FileExtension></Location><TransferDirection>OutputFromUnit</TransferDirection></File></DataType>" +
                "<DataType><Name>Trips</Name>" + TripsFile("OutputFromUnit") + TripsFile("InputToUnit") + "</DataType>" +
                "<DataType><Name>FirmwareUpdate</Name><File><Specification><Identifier>GCD</Identifier></Specification>" +
                "<Location><Path>Dorleren/Updates</Path><FileExtension>GCD</FileExtension></Location><TransferDirection>InputToUnit</TransferDirection></File></DataType><UpdateFile>")
            .Replace("</UpdateFile>", "<Path>Dorleren/Updates</Path><FileName>GUPDATE.GCD</FileName></UpdateFile>");

        /// <summary>The trips database as a data type file that supports backup, in the given direction.</summary>
        private static string TripsFile(string direction) =>
            "<File><Specification><Identifier>DB</Identifier></Specification>" +
            "<Location><Path>Dorleren/Trips</Path><BaseName>trips</BaseName><FileExtension>db</FileExtension><Extensions>" +
            "<SupportsBackup xmlns=\"http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/DataTypeLocation/v1\" /></Extensions></Location>" +
            $"<TransferDirection>{direction}</TransferDirection></File>";

        private readonly IContainer _container;
        private readonly StandInServerFixture _server;

        /// <summary>
        /// xUnit creates one instance of the class per test, so each test gets its own container
        /// from here, and Dispose ends it.
        /// </summary>
        public ServiceContainerTests(StandInServerFixture fixture)
        {
            _server = fixture;
            _container = BuildContainer();
        }

        /// <summary>The container as the program builds it (with the stand-in server's fixture setting the services URL).</summary>
        internal static IContainer BuildContainer() => CreateBuilder().Build();

        /// <summary>The registrations of <see cref="BuildContainer"/>, for tests that add App's own beside them.</summary>
        internal static ContainerBuilder CreateBuilder()
        {
            // Local application data is read (and kept by Mono) from here on: the device tests' folder is set first.
            Assert.NotNull(DeviceServiceTests.VirtualDevicesPath);
            // The program's own service registrations come first; in Autofac the last registration
            // of a service wins when it is resolved singly, so the lines below add to or override
            // them.
            var builder = ServiceMain.GetServiceContainer(Guid.NewGuid(), "EXPRESS");
            builder.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance);
            // Building the networking module is asynchronous while CreateBuilder is not, so it
            // blocks on the result.
            builder.RegisterModule(NetworkingModule.GetInstance(Guid.NewGuid(), Guid.NewGuid(), "EXPRESS", Assembly.GetExecutingAssembly().GetName().Version,
                "DORLEREN_EXPRESS", "EXPRESS_PC", NullLoggerFactory.Instance).GetAwaiter().GetResult());
            // One shared DeviceService instance backs both of its interfaces, so both views see
            // the same device state.
            builder.RegisterType<global::DeviceManagement.DeviceService>().As<global::DeviceManagement.IDeviceService>().As<global::DeviceManagement.Ant.IAntDeviceService>().SingleInstance();
            builder.RegisterType<global::Services.SubscriptionService>().As<global::Services.ISubscriptionService>().SingleInstance();
            builder.RegisterInstance(new global::Services.Analytics.AppInsightsAnalytics(Guid.NewGuid(), Guid.NewGuid())).As<AnalyticsApi.IAnalyticsProvider>();
            // The window that Windows sends device messages to does not exist here.
            builder.RegisterInstance<global::DeviceManagement.Detection.IWindowEventProvider>(new DeviceServiceTests.NoWindowEvents());
            // Returned unbuilt so callers can add registrations before Build.
            return builder;
        }

        public void Dispose()
        {
            // The container is disposed first, so its services are disposed before their virtual
            // device files are removed.
            _container.Dispose();
            // The virtual device folder is shared with the device tests.
            foreach (var file in System.IO.Directory.GetFiles(DeviceServiceTests.VirtualDevicesPath, "service.*").Append(System.IO.Path.Combine(DeviceServiceTests.VirtualDevicesPath, ListedUnit + ".json")))
            {
                // File.Delete does not throw for an absent file, so a test that never wrote the
                // unit's file still cleans up.
                System.IO.File.Delete(file);
            }
        }

        /// <summary>Connects the listed unit as a virtual device holding the given files and waits for the device service to attach it.</summary>
        private Task<IDetailedDevice> AttachListedDeviceAsync(params (string Path, long Size)[] files) => AttachAsync(ListedUnit, ListedDeviceXml, files);

        /// <summary>Connects a unit as a virtual device of the given XML holding the given files and waits for the device service to attach it.</summary>
        private async Task<IDetailedDevice> AttachAsync(uint unit, string xml, params (string Path, long Size)[] files)
        {
            // The device service is started before the device file is written, so it is running
            // when the device appears.
            await _container.Resolve<global::DeviceManagement.IDeviceService>().StartAsync();
            // Written under the name service, which the disconnect calls and Dispose also use.
            DeviceServiceTests.WriteVirtualDevice("service", xml, unit, files);
            return await WaitForAttachedDeviceAsync(unit);
        }

        /// <summary>The unit's device once the device service has attached it (null if it does not within five seconds).</summary>
        private async Task<IDetailedDevice> WaitForAttachedDeviceAsync(uint unit)
        {
            var devices = _container.Resolve<IDeviceService>();
            IDetailedDevice device = null;
            // Polls up to 100 times, 50 ms apart, about five seconds in all, and stops at the
            // first non-null answer.
            for (var i = 0; i < 100 && device == null; i++)
            {
                await Task.Delay(50);
                device = await devices.GetAttachedDeviceAsync(unit);
            }

            // Null if the timeout ran out.
            return device;
        }

        /// <summary>Returns once the device service no longer lists the unit (or after five seconds).</summary>
        private async Task WaitForDetachedDeviceAsync(uint unit)
        {
            // Re-resolves the service and re-reads the attached list on each pass, for at most 100
            // passes of 50 ms; on timeout it returns without error, so a later step shows whether
            // the device is really gone.
            for (var i = 0; i < 100 && (await _container.Resolve<IDeviceService>().GetAttachedDevicesAsync()).Any(d => d.UnitID == unit); i++)
            {
                await Task.Delay(50);
            }
        }

        [Fact]
        public void EveryServiceRegisteredAsOneInstanceResolves()
        {
            // Shared covers both single-instance and per-scope registrations; of those, it keeps
            // the typed services whose type lies in the service layer's namespace.
            var services = _container.ComponentRegistry.Registrations
                .Where(r => r.Sharing == Autofac.Core.InstanceSharing.Shared)
                .SelectMany(r => r.Services.OfType<Autofac.Core.TypedService>())
                .Select(s => s.ServiceType)
                .Where(t => t.Namespace?.StartsWith("Dorleren.Omt.Service") == true)
                .ToList();

            // Guards the filter: if the namespace test matched nothing, the loop below would pass
            // without checking anything.
            Assert.Contains(typeof(IOperationService), services);
            Assert.Contains(typeof(IUpdateService), services);
            foreach (var service in services)
            {
                // Resolving each one proves its whole dependency chain can be built from the
                // container.
                Assert.NotNull(_container.Resolve(service));
            }
        }

        [Fact]
        public async Task AnUpdateWhoseDeviceIsGoneMidwayEndsAsAFailedOperation()
        {
            var device = await AttachListedDeviceAsync();
            var update = (await _container.Resolve<IUpdateService>().GetSoftwareUpdatesAsync(new SoftwareUpdateRequest { Device = device })).Updates.Single();
            var operations = _container.Resolve<IOperationService>();

            // The device goes away between the update check and the install.
            await DeviceServiceTests.DisconnectAsync("service");
            // Waits until the unit is dropped, so the update really starts without a device.
            await WaitForDetachedDeviceAsync(ListedUnit);

            var token = operations.StartSoftwareUpdate(new UpdateSoftwareRequest { Device = device, Update = update, FailOnDisconnectedDevice = true }).Token;

            // The operation's failure reaches the caller through WhenCompleteAsync as the
            // IOException.
            await Assert.ThrowsAsync<System.IO.IOException>(() => operations.WhenCompleteAsync(new OperationsRequest(token)));
            // A failed operation also has to leave the running queue.
            Assert.DoesNotContain(token, operations.GetOperationQueueStatus().RunningOperations);
        }

        [Fact]
        public async Task InstallingTheUpdateWritesItsUnwrappedFirmwareWhereTheDevicesDataTypeSays()
        {
            var device = await AttachListedDeviceAsync();
            var update = (await _container.Resolve<IUpdateService>().GetSoftwareUpdatesAsync(new SoftwareUpdateRequest { Device = device })).Updates.Single();
            var operations = _container.Resolve<IOperationService>();

            var token = operations.StartSoftwareUpdate(new UpdateSoftwareRequest { Device = device, Update = update, FailOnDisconnectedDevice = true }).Token;
            // Waits for the install to finish before the device is inspected.
            await operations.WhenCompleteAsync(new OperationsRequest(token));

            // The stand-in's file is the 35000-byte image behind a 27-byte wrapper.
            var io = _container.Resolve<Dorleren.Omt.Device.IO.IDeviceIO>();
            var installed = io.EnumerateInternal(device.MountPoint, System.IO.Path.Combine("Dorleren", "Updates"), false).ToList();
            // Exactly one file, named after the device XML's UpdateFile entry.
            Assert.Equal("GUPDATE.GCD", System.IO.Path.GetFileName(Assert.Single(installed)));
            // 35000 rather than 35027 shows that the wrapper was stripped.
            Assert.Equal(35000, io.FileSizeInternal(device.MountPoint, installed[0]));

            // Written where the device takes its firmware, it waits there until the device applies (and removes) it.
            Assert.True(await _container.Resolve<IUpdateService>().HasUnappliedPrimaryFirmwareUpdateAsync(device));
            // Deleting the file as the device would on applying it, after which the check reports
            // nothing pending.
            io.DeleteFileInternal(device.MountPoint, installed[0]);
            Assert.False(await _container.Resolve<IUpdateService>().HasUnappliedPrimaryFirmwareUpdateAsync(device));
        }

        [Fact]
        public async Task ASyncUploadsTheDevicesNewActivityFilesAndSkipsThoseAlreadySynced()
        {
            var activities = System.IO.Path.Combine("Dorleren", "Activity");
            var device = await AttachListedDeviceAsync((System.IO.Path.Combine(activities, "first.fit"), 100), (System.IO.Path.Combine(activities, "second.fit"), 200));
            // Where the clear upload cache dialog looks for the device's upload history.
            var cache = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren", "CoreService", "Devices", ListedUnit.ToString(), "Sync");
            // Clearing the upload history makes the first sync treat both files as new.
            if (System.IO.Directory.Exists(cache))
            {
                System.IO.Directory.Delete(cache, true);
            }

            var operations = _container.Resolve<IOperationService>();
            var manager = _container.Resolve<IOperationManager>();
            var sync = new Dorleren.Omt.Service.Operation.Sync.SyncRequest { Device = device };

            // The sync task's int result is the number of files uploaded, here 2.
            var first = await manager.GetTask<int>(operations.StartSyncUpload(sync).Token);
            // GetTempFileName creates an empty file, which is then filled with 300 bytes and
            // copied onto the device as a third activity.
            var newFile = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(newFile, new byte[300]);
            _container.Resolve<Dorleren.Omt.Device.IO.IDeviceIO>().TransferFiles(device.MountPoint,
                new[] { Dorleren.Omt.Device.IO.TransferObject.CreateFileTransferObject(newFile, System.IO.Path.Combine(activities, "third.fit"), Dorleren.Omt.Device.DataTypes.StorageLocation.Internal) }.ToList(), null);
            // The second sync with the same request finds only the new file unsynced, giving 1.
            var second = await manager.GetTask<int>(operations.StartSyncUpload(sync).Token);

            Assert.Equal(2, first);
            Assert.Equal(1, second);
            // The history keeps one entry per uploaded file under the data type's name; sorting
            // the names makes the order of upload irrelevant.
            Assert.Equal(new[] { "first.fit", "second.fit", "third.fit" },
                System.IO.Directory.GetFiles(System.IO.Path.Combine(cache, "FIT_TYPE_4")).Select(System.IO.Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public async Task AConnectedVirtualDeviceIsSeenWithItsDetails()
        {
            var device = await AttachListedDeviceAsync();

            Assert.NotNull(device);
            // Each value comes from ListedDeviceXml or the sample it was built from.
            Assert.Equal("006-B3113-00", device.FirmwarePartNumber);
            Assert.Equal("SI3987654321", device.SerialNumber);
            Assert.Equal("Stand-in Watch 265", device.RegisteredDeviceModel);
        }

        [Fact]
        public async Task ABackupCopiesTheDataTypesThatSupportBackupAndARestorePutsThemBackOnTheDevice()
        {
            // The trips data type carries SupportsBackup, so its 300-byte database is the file to
            // be saved.
            var device = await AttachListedDeviceAsync((System.IO.Path.Combine("Dorleren", "Trips", "trips.db"), 300));
            // A unique folder ending in a 1 subfolder, which nothing creates beforehand.
            var backupPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N"), "1");
            var operations = _container.Resolve<IOperationService>();

            var token = operations.StartAutomotiveBackup(new Dorleren.Omt.Service.Operation.FileTransfer.BackupRequest { Device = device, BackupPath = backupPath }).Token;
            var response = await operations.GetAutomotiveBackupResultAsync(new OperationRequest { Token = token });

            Assert.True(response.PerformedBackup);
            // The backup stores the file under the data type's name, Trips, not under the device
            // file's name.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(backupPath, "Trips")));

            var io = _container.Resolve<Dorleren.Omt.Device.IO.IDeviceIO>();
            var trips = System.IO.Path.Combine("Dorleren", "Trips", "trips.db");
            // Removed from the device so that the restore's effect can be seen.
            io.DeleteFileInternal(device.MountPoint, trips);
            Assert.False(io.FileExistsInternal(device.MountPoint, trips));
            // The transfer reads the same backup path back onto the device.
            token = operations.StartAutomotiveTransfer(new Dorleren.Omt.Service.Operation.FileTransfer.TransferRequest { Device = device, BackupPath = backupPath }).Token;
            await operations.WhenCompleteAsync(new OperationsRequest(token));

            Assert.True(io.FileExistsInternal(device.MountPoint, trips));
        }
    }
}
