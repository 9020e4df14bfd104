using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Operation.Wifi;
using Dorleren.Omt.Service.Shared.Sync;
using Dorleren.Omt.Service.Sync;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Xunit;

namespace Tests.Service
{
    /// <summary>
    /// The service's Wi-Fi, map, sync and log report jobs on the listed unit, as a mass storage device (a folder laid out
    /// like its drive, handed to the device service as its USB watcher hands one) or as a virtual device.
    /// </summary>
    public partial class ServiceContainerTests
    {
        /// <summary>A data type file at the given path of the device, in the given direction.</summary>
        private static string DeviceFile(string path, string baseName, string extension, string direction) =>
            $"<File><Specification><Identifier>{extension}</Identifier></Specification><Location><Path>{path}</Path><BaseName>{baseName}</BaseName>" +
            $"<FileExtension>{extension}</FileExtension></Location><TransferDirection>{direction}</TransferDirection></File>";

        /// <summary>Hands the device service the listed unit's drive (with Wi-Fi and map data types) and waits for the service to attach it.</summary>
        private async Task<(IDetailedDevice Device, string Drive)> AttachMassStorageDeviceAsync()
        {
            var drive = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "drive-" + Guid.NewGuid().ToString("N"), "Dorleren", "WiFi")).Parent.Parent.FullName;
            File.WriteAllText(Path.Combine(drive, "Dorleren", "DorlerenDevice.xml"), ListedDeviceXml.Replace("<UpdateFile>",
                "<DataType><Name>WiFiConfiguration</Name>" + DeviceFile("Dorleren/WiFi", "IN", "BIN", "InputToUnit") + DeviceFile("Dorleren/WiFi", "OUT", "BIN", "OutputFromUnit") +
                "</DataType><DataType><Name>Maps</Name>" + DeviceFile("Dorleren", "gmapsupp", "img", "InputToUnit") + "</DataType><UpdateFile>"));
            var service = (global::DeviceManagement.DeviceService)_container.Resolve<global::DeviceManagement.IDeviceService>();
            await service.StartAsync();
            var usb = Activator.CreateInstance(service.GetType().Assembly.GetType("DeviceManagement.Ums.UmsDevice", true), drive, "WATCH",
                $"USB#VID_091E&PID_0003#{ListedUnit}", global::DeviceManagement.DeviceType.UMS, DateTime.Now);
            await (Task)service.GetType().GetMethod("HandleDeviceConnectionAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new[] { usb });
            return (await WaitForAttachedDeviceAsync(ListedUnit), drive);
        }

        [Fact]
        public async Task TheWifiReadGivesTheFileWrittenToTheDeviceAsPendingAndTheDevicesReportAsProcessed()
        {
            var (device, drive) = await AttachMassStorageDeviceAsync();
            File.WriteAllBytes(Path.Combine(drive, "Dorleren", "WiFi", "OUT.BIN"), new byte[] { 3 });
            var operations = _container.Resolve<IOperationService>();

            var write = operations.StartWriteWifi(new WriteWifiRequest { Device = device, Data = new byte[] { 1, 2 }, DestinationPath = "Dorleren/WiFi/IN.BIN" }).Token;
            await operations.GetWriteWifiResultAsync(new OperationRequest { Token = write });
            var read = await operations.GetReadWifiResultAsync(new OperationRequest { Token = operations.StartReadWifi(new ReadWifiRequest { Device = device }).Token });

            Assert.Equal(new byte[] { 1, 2 }, read.PendingData);
            Assert.Equal(new byte[] { 3 }, read.ProcessedData);
        }

        [Fact]
        public async Task TheMapOfferedForTheDeviceIsInstalledOnIt()
        {
            var (device, drive) = await AttachMassStorageDeviceAsync();
            var map = (await _container.Resolve<IUpdateService>().GetMapUpdatesAsync(new MapUpdateRequest { Device = device, Locale = "en-US" })).Updates.Single().DeviceMapUpdate;
            var operations = _container.Resolve<IOperationService>();

            // The wizard names no part number (only to change region): the recommended map is installed.
            var token = operations.StartMapUpdate(new UpdateMapRequest { MapUpdate = map, Device = device, AllowInternalInstall = true }).Token;

            Assert.True((await operations.GetMapUpdateResultAsync(new OperationRequest { Token = token })).IsComplete);
            Assert.Equal(4800, new FileInfo(Path.Combine(drive, "Dorleren", "gmapsupp.img")).Length);
        }

        private sealed class SyncListener : ISyncListener
        {
            public TaskCompletionSource<SyncResult> Completed { get; } = new TaskCompletionSource<SyncResult>();

            public void SyncStarted(uint unitId, SyncType syncType)
            {
            }

            public void SyncProgress(uint unitId, SyncType syncType, double progress)
            {
            }

            public void SyncComplete(uint unitId, SyncType syncType, SyncResult syncResult) => Completed.TrySetResult(syncResult);
        }

        [Fact]
        public async Task ASyncWhoseDownloadIsRefusedForWantOfAnAccountEndsAsAPartialSync()
        {
            var device = await AttachListedDeviceAsync((Path.Combine("Dorleren", "Activity", "run.fit"), 100));
            var listener = new SyncListener();
            var sync = _container.Resolve<ISyncService>();
            sync.Register(listener);

            // The stand-in takes the uploads and refuses the Connect queue to a client with no account.
            await sync.StartSyncAsync(new CompoundSyncRequest { Device = device });

            Assert.Equal(SyncError.SyncDownloadFault, (await listener.Completed.Task).Error);
        }

        [Fact]
        public async Task TheLogReportHoldsTheDevicesThatTheServiceLists()
        {
            var device = await AttachListedDeviceAsync();
            // The report reads the list where the service keeps it: a list left there by an earlier run goes first.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren", "CoreService", "devices_list.xml"));
            await _container.Resolve<IDeviceService>().AddDeviceAsync(new AddDeviceRequest { Device = device, DeviceListId = "Tests" });
            var devices = _container.Resolve<global::DeviceManagement.IDeviceService>();

            var report = new global::Operations.Diagnostics.CreateLogReportOperation(devices, (await devices.GetDevicesAsync()).First());
            await report.RunAsync();

            using var zip = ZipFile.OpenRead(report.Result);
            Assert.Contains(zip.Entries, e => e.FullName == $"DevicesList/{ListedUnit}.xml");
        }
    }

    /// <summary>How the program and the service are built: their version, and the 32-bit process that their Windows interop is laid out for.</summary>
    public class ProgramBuildTests
    {
        [Fact]
        public void TheProgramAndTheServiceCarryTheVersionThatTheProgramNamesAndRunAs32BitProcesses()
        {
            var version = GeneratedAppProps.Version.Split('+')[0] + ".0";
            Assert.Equal(version, Dorleren.Omt.Express.Util.AssemblyUtil.Version);
            foreach (var program in new[] { typeof(Dorleren.Omt.Express.AppContainer).Assembly, typeof(Dorleren.Omt.Service.ServiceMain).Assembly })
            {
                Assert.Equal(version, program.GetName().Version.ToString());
                program.ManifestModule.GetPEKind(out var kind, out _);
                Assert.True(kind.HasFlag(PortableExecutableKinds.Required32Bit), program.GetName().Name);
            }
        }
    }
}
