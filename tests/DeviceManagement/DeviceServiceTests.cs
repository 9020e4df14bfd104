/*
 * Helpers and tests for a DeviceService fed by virtual devices. The static constructor points
 * XDG_DATA_HOME at a fresh temporary folder. WriteVirtualDevice and DisconnectAsync change the
 * files there, and StartAndFindAsync starts the service and polls for a unit id. The tests check
 * that a device with XML is found with its files while one without is skipped, that a disconnected
 * device leaves the service with a message, and that a file written with a leading separator is
 * found at its relative path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceManagement;
using DeviceManagement.Detection;
using DeviceManagement.Messages;
using Microsoft.Extensions.Logging.Abstractions;
using Services;
using Tests.DeviceXmlUtil;
using Xunit;

namespace Tests.DeviceManagement
{
    /// <summary>
    /// Devices reach the DeviceService through its VirtualDeviceWatcher: a .vgd file and the device
    /// XML beside it in the VirtualDevices folder under local application data, which the tests
    /// point at a folder of their own.
    /// </summary>
    [Collection(nameof(VirtualDevicesPath))]
    public class DeviceServiceTests
    {
        /// <summary>
        /// Filled once by the static constructor, and its name also names the xunit collection that
        /// serialises every test using the folder.
        /// </summary>
        public static readonly string VirtualDevicesPath;

        static DeviceServiceTests()
        {
            var dataHome = Path.Combine(Path.GetTempPath(), "device-tests-" + Guid.NewGuid().ToString("N"));
            // On Unix, .NET resolves local application data from XDG_DATA_HOME. Setting it before
            // any service exists places the VirtualDevices folder under dataHome.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            VirtualDevicesPath = Directory.CreateDirectory(Path.Combine(dataHome, "Dorleren", "VirtualDevices")).FullName;
        }

        /// <summary>
        /// Writes a connected virtual device: its .vgd, its device XML when given, and a snapshot of
        /// its internal storage holding the given files.
        /// </summary>
        public static void WriteVirtualDevice(string name, string? xml, uint unitId, params (string Path, long Size)[] files)
        {
            // Deletes earlier files with this device name, such as trail.xml or trail.vgd. The
            // snapshot is named by unit id, so it is not matched and is simply overwritten.
            foreach (var file in Directory.GetFiles(VirtualDevicesPath, name + ".*"))
            {
                File.Delete(file);
            }

            // The snapshot gives a 1 GiB internal capacity (1 << 30 bytes). Its manifest keys each
            // path with "0", the volume separator and the directory separator, e.g.
            // 0:\Dorleren\Activity\run.fit on Windows or 0//Dorleren/Activity/run.fit on Unix,
            // where both separators are '/'.
            File.WriteAllText(Path.Combine(VirtualDevicesPath, unitId + ".json"),
                Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    Capacity = new Dictionary<StorageLocation, ulong?> { [StorageLocation.Internal] = 1UL << 30 },
                    Manifest = files.ToDictionary(i => $"0{Path.VolumeSeparatorChar}{Path.DirectorySeparatorChar}{i.Path}", i => i.Size)
                }));
            if (xml != null)
            {
                File.WriteAllText(Path.Combine(VirtualDevicesPath, name + ".xml"), xml);
            }

            // Written last, so the XML and snapshot already exist when the connected .vgd appears.
            File.WriteAllText(Path.Combine(VirtualDevicesPath, name + ".vgd"), "{\"Connected\": true}");
        }

        /// <summary>
        /// Marks a virtual device disconnected; the watcher may still be reading the file it changed last.
        /// </summary>
        public static async Task DisconnectAsync(string name)
        {
            // Retries every 50 ms while the write throws IOException. Once i reaches 20 the filter
            // no longer matches, and the 21st failure propagates.
            for (int i = 0; ; i++)
            {
                try
                {
                    File.WriteAllText(Path.Combine(VirtualDevicesPath, name + ".vgd"), "{\"Connected\": false}");
                    return;
                }
                catch (IOException) when (i < 20)
                {
                    await Task.Delay(50);
                }
            }
        }

        public static async Task<IDevice> StartAndFindAsync(DeviceService service, uint unitId)
        {
            await service.StartAsync();
            // Polls up to 100 × 50 ms, about 5 s, and returns null if the device never appears,
            // leaving the caller's assertions to fail.
            for (int i = 0; i < 100; i++)
            {
                if (service.GetDevice(unitId) is { } device)
                {
                    return device;
                }

                await Task.Delay(50);
            }

            return null;
        }

        public static DeviceService CreateService(ISubscriptionService subscriptions) =>
            new DeviceService(subscriptions, NullLoggerFactory.Instance, new NoAnalytics(), new NoWindowEvents());

        [Fact]
        public async Task VirtualDevice_IsFoundWithItsXmlAndFiles_AndOneWithoutXmlIsSkipped()
        {
            var fitPath = Path.Combine("Dorleren", "Activity", "run.fit");
            WriteVirtualDevice("trail", DeviceXmlSample.Xml, 3912345678, (fitPath, 1234));
            // The orphan keeps only its .vgd, with no XML and, after the next line, no snapshot,
            // and the service must not list it.
            WriteVirtualDevice("orphan", null, 42);
            File.Delete(Path.Combine(VirtualDevicesPath, "42.json"));
            var subscriptions = new SubscriptionService();
            var connected = new List<DeviceConnectedMessage>();
            subscriptions.Subscribe<DeviceConnectedMessage>(connected.Add);
            using var service = CreateService(subscriptions);

            var device = await StartAndFindAsync(service, 3912345678);

            Assert.NotNull(device);
            Assert.Equal(new[] { device }, await service.GetDevicesAsync());
            Assert.Equal(3912345678u, connected.Single(i => i.Device == device).UnitId);
            var xmlDevice = await service.GetXmlDeviceAsync(device);
            Assert.Equal("Trail 500", xmlDevice.Model.Description);
            var manager = service.GetManager(device);
            // The recursive listing gives the manifest path without its "0" prefix, and the size
            // 1234 comes straight from the manifest.
            Assert.Equal(new[] { fitPath }, await manager.EnumerateFilesAsync("Dorleren", true, StorageLocation.Internal));
            Assert.Equal(1234UL, await manager.GetFileSizeAsync(fitPath, StorageLocation.Internal));
            Assert.False(await manager.FileExistsAsync(Path.Combine("Dorleren", "missing.fit"), StorageLocation.Internal));
        }

        [Fact]
        public async Task VirtualDevice_MarkedDisconnected_LeavesTheService()
        {
            WriteVirtualDevice("trail", DeviceXmlSample.Xml, 3912345678);
            var subscriptions = new SubscriptionService();
            var disconnected = new List<DeviceDisconnectedMessage>();
            subscriptions.Subscribe<DeviceDisconnectedMessage>(disconnected.Add);
            using var service = CreateService(subscriptions);
            var device = await StartAndFindAsync(service, 3912345678);

            await DisconnectAsync("trail");
            // Waits until both the device is gone and the disconnect message has arrived, for up
            // to 5 s.
            for (int i = 0; i < 100 && (service.GetDevice(3912345678) != null || disconnected.Count == 0); i++)
            {
                await Task.Delay(50);
            }

            Assert.Null(service.GetDevice(3912345678));
            Assert.Equal(device, disconnected.Single().Device);
        }

        [Fact]
        public async Task VirtualDevice_FileWrittenWithALeadingSeparator_IsFoundAtItsPath()
        {
            WriteVirtualDevice("trail", DeviceXmlSample.Xml, 3912345678);
            using var service = CreateService(new SubscriptionService());
            var manager = service.GetManager(await StartAndFindAsync(service, 3912345678));
            var coursePath = Path.Combine("Dorleren", "Courses", "loop.fit");

            (await manager.OpenWriteAsync(Path.DirectorySeparatorChar + coursePath, 10, StorageLocation.Internal)).Dispose();

            // The file is found at the path without the leading separator, and it is the only file
            // listed under Dorleren.
            Assert.True(await manager.FileExistsAsync(coursePath, StorageLocation.Internal));
            Assert.Equal(new[] { coursePath }, await manager.EnumerateFilesAsync("Dorleren", true, StorageLocation.Internal));
        }

        private sealed class NoAnalytics : AnalyticsApi.IAnalyticsProvider
        {
            public void TrackEvent(string name, IDictionary<string, string> properties = null) { }

            public void TrackException(Exception exception, bool isFatal = false, AnalyticsApi.OperationContext context = null, IDictionary<string, string> properties = null) { }
        }

        /// <summary>The window that Windows sends device messages to does not exist here.</summary>
        internal sealed class NoWindowEvents : IWindowEventProvider
        {
            /// <summary>
            /// Handlers are neither stored nor called, so no window message reaches the service.
            /// </summary>
            public event Action<uint, IntPtr, IntPtr> Hook { add { } remove { } }

            /// <summary>
            /// Returns a fixed non-zero handle rather than a real window's.
            /// </summary>
            public Task<IntPtr> GetHandleAsync() => Task.FromResult((IntPtr)1);
        }
    }
}
