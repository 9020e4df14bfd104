using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Autofac;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.Detection.DotNet;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Update;
using Networking;
using Networking.Auth;
using TELDARIO.Proto.ConnectIQInstalledApps;
using Tests.DeviceManagement;
using Tests.Networking;
using Xunit;

namespace Tests.Service
{
    /// <summary>
    /// The update service's Connect IQ and Connect checks through the service container, against the stand-in server,
    /// whose data lists the apps (apps.json) of the unit 3987654321.
    /// </summary>
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public class ConnectUpdatesTests : IClassFixture<StandInServerFixture>, IDisposable
    {
        private const uint ListedUnit = 3987654321;

        private readonly IContainer _container = ServiceContainerTests.BuildContainer();
        private readonly string _drive = Path.Combine(Path.GetTempPath(), "connect-updates-" + Guid.NewGuid().ToString("N"));

        public ConnectUpdatesTests(StandInServerFixture fixture)
        {
        }

        public void Dispose()
        {
            _container.Dispose();
            if (Directory.Exists(_drive))
            {
                Directory.Delete(_drive, true);
            }
        }

        /// <summary>
        /// The listed unit as a drive folder that detection reads, its installed apps file holding the given apps and versions.
        /// </summary>
        private IDevice DetectDevice(params (string AppId, uint Version)[] apps)
        {
            XNamespace ns = "http://www.dorleren.com/xmlschemas/DorlerenDevice/v2";
            Directory.CreateDirectory(Path.Combine(_drive, "Dorleren", "Apps"));
            var xml = new XElement(ns + "Device",
                new XElement(ns + "Model", new XElement(ns + "PartNumber", "006-B3113-00"), new XElement(ns + "SoftwareVersion", "2.50"), new XElement(ns + "Description", "Watch")),
                new XElement(ns + "Id", ListedUnit),
                new XElement(ns + "MassStorageMode", new XElement(ns + "DataType", new XElement(ns + "Name", "IQAppsConfiguration"),
                    new XElement(ns + "File", new XElement(ns + "Location", new XElement(ns + "Path", "Dorleren/Apps"), new XElement(ns + "BaseName", "Installed"), new XElement(ns + "FileExtension", "PRG")),
                        new XElement(ns + "TransferDirection", "OutputFromUnit")))));
            xml.Save(Path.Combine(_drive, "Dorleren", "DorlerenDevice.xml"));

            var installed = new GetInstalledAppsResponse();
            foreach (var (appId, version) in apps)
            {
                var hex = Guid.Parse(appId).ToString("N");
                installed.InstalledApps.Add(new GetInstalledAppsResponse.InstalledApp { StoreAppId = Enumerable.Range(0, 16).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray(), Version = version });
            }

            using (var stream = File.Create(Path.Combine(_drive, "Dorleren", "Apps", "Installed.PRG")))
            {
                ProtoBuf.Serializer.Serialize(stream, new TELDARIO.Proto.Smart.Smart { connect_iq_installed_apps_service = new ConnectIQInstalledAppsService { GetInstalledAppsResponse = installed } });
            }

            var reader = StandardDeviceReader.CreateDevice(_drive, xml);
            return new DorlerenDevice(reader, new MassStorageMountPoint(ListedUnit, _drive, "volume", null));
        }

        [Fact]
        public async Task AnInstalledAppWhoseStoreVersionIsNewerIsListedAndAnUpToDateOneIsNot()
        {
            // The stand-in's store has the weather app at version 12 and the face at 3.
            var device = DetectDevice(("a1000000-0000-0000-0000-000000000001", 10), ("a1000000-0000-0000-0000-000000000002", 3));

            var updates = await _container.Resolve<IUpdateService>().GetConnectIqUpdatesAsync(device);

            var app = Assert.Single(updates.Apps);
            Assert.Equal(new Guid("a1000000-0000-0000-0000-000000000001"), app.AppId);
            Assert.Equal(12u, app.LatestInternalVersionNumber);
            Assert.Equal("Stand-in Weather", app.DisplayName);
        }

        [Fact]
        public async Task TheConnectQueueIsRefusedWithNoAccountAndListsTheUnitsItemOnceSignedIn()
        {
            var device = DetectDevice();
            var service = _container.Resolve<IUpdateService>();

            await Assert.ThrowsAsync<UnauthorizedException>(() => service.GetConnectQueueAsync(device));

            // The test's own sign-in for the unit (the stand-in's messages.json queues one workout for it).
            _container.Resolve<IAuthManager>().AddNewAuth(new UnitId(ListedUnit), new ConnectAuth { AccessToken = "test" }, null);
            var item = Assert.Single((await service.GetConnectQueueAsync(device)).Queue);
            Assert.Equal(1001, item.MessageId);
            Assert.Equal("FIT_TYPE_5", item.DeviceDataType);
            Assert.Equal("Tempo Run", item.DisplayName);
            Assert.False(item.IsUrlAbsolute);
        }
    }
}
