using System;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using System.Xml.Linq;
using Autofac;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.Detection.DotNet;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Update;
using Networking;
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

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own drive folder.
        /// </summary>
        private readonly string _drive = Path.Combine(Path.GetTempPath(), "connect-updates-" + Guid.NewGuid().ToString("N"));
        private readonly IContainer _container;

        /// <summary>
        /// The fixture is not read here; taking it as a class fixture makes xUnit start the server
        /// and set the base URL once, before the class's tests.
        /// </summary>
        public ConnectUpdatesTests(StandInServerFixture fixture)
        {
            // A virtual device's files hold no bytes: the device managers that the service gets read those that the drive folder holds from there.
            var builder = ServiceContainerTests.CreateBuilder();
            // Only GetManager is replaced. A null manager stays null; any other manager is wrapped
            // so OpenReadAsync(path, location) opens the drive file at the same relative path if
            // one exists.
            builder.RegisterDecorator<global::DeviceManagement.IDeviceService>((c, p, service) => Intercepted<global::DeviceManagement.IDeviceService>.Create(service, nameof(service.GetManager), args =>
            {
                var manager = service.GetManager((global::DeviceManagement.IDevice)args[0]);
                return manager == null ? null : Intercepted<global::DeviceManagement.IDeviceManager>.Create(manager, nameof(manager.OpenReadAsync), a => File.Exists(Path.Combine(_drive, (string)a[0]))
                    ? Task.FromResult<Stream>(File.OpenRead(Path.Combine(_drive, (string)a[0]))) : manager.OpenReadAsync((string)a[0], (global::DeviceManagement.StorageLocation)a[1]));
            }));
            _container = builder.Build();
        }

        public void Dispose()
        {
            _container.Dispose();
            // File.Delete does not throw for a missing file, so the unit's JSON may already be
            // absent.
            foreach (var file in Directory.GetFiles(DeviceServiceTests.VirtualDevicesPath, "connect.*").Append(Path.Combine(DeviceServiceTests.VirtualDevicesPath, ListedUnit + ".json")))
            {
                File.Delete(file);
            }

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
            // The device XML declares one mass storage data type, IQAppsConfiguration, whose file
            // is Dorleren/Apps/Installed.PRG, output from the unit.
            var xml = new XElement(ns + "Device",
                new XElement(ns + "Model", new XElement(ns + "PartNumber", "006-B3113-00"), new XElement(ns + "SoftwareVersion", "2.50"), new XElement(ns + "Description", "Watch")),
                new XElement(ns + "Id", ListedUnit),
                new XElement(ns + "MassStorageMode", new XElement(ns + "DataType", new XElement(ns + "Name", "IQAppsConfiguration"),
                    new XElement(ns + "File", new XElement(ns + "Specification", new XElement(ns + "Identifier", "PRG")), new XElement(ns + "Location", new XElement(ns + "Path", "Dorleren/Apps"), new XElement(ns + "BaseName", "Installed"), new XElement(ns + "FileExtension", "PRG")),
                        new XElement(ns + "TransferDirection", "OutputFromUnit")))));
            xml.Save(Path.Combine(_drive, "Dorleren", "DorlerenDevice.xml"));

            var installed = new GetInstalledAppsResponse();
            foreach (var (appId, version) in apps)
            {
                // The "N" format gives 32 hex digits, which are turned into bytes pair by pair in
                // text order. For "a1000000-...-000000000001" the first byte is 0xA1 and the last
                // is 0x01, which is not the byte order Guid.ToByteArray uses.
                var hex = Guid.Parse(appId).ToString("N");
                installed.InstalledApps.Add(new GetInstalledAppsResponse.InstalledApp { StoreAppId = Enumerable.Range(0, 16).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray(), Version = version });
            }

            using (var stream = File.Create(Path.Combine(_drive, "Dorleren", "Apps", "Installed.PRG")))
            {
                // The response is wrapped in the Smart message's installed-apps service field and
                // written with protobuf-net.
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

            // The same device plugged in (a virtual device whose installed apps file its drive holds), as the device service loads it.
            DeviceServiceTests.WriteVirtualDevice("connect", File.ReadAllText(Path.Combine(_drive, "Dorleren", "DorlerenDevice.xml")), ListedUnit, (Path.Combine("Dorleren", "Apps", "Installed.PRG"), 1));
            // Polls every 50 ms, up to 100 times (about 5 seconds), for the attached unit. If it
            // never appears, plugged stays null and the next assertion throws.
            await _container.Resolve<global::DeviceManagement.IDeviceService>().StartAsync();
            IDevice plugged = null;
            for (var i = 0; i < 100 && plugged == null; i++)
            {
                await Task.Delay(50);
                plugged = await _container.Resolve<Dorleren.Omt.Service.Device.IDeviceService>().GetAttachedDeviceAsync(ListedUnit);
            }

            Assert.Equal(2, plugged.InstalledIqApps.Count);
            // Both devices must give the same answer: app 1 (installed 10, store 12) is listed,
            // and app 2 (installed 3, store 3) is not.
            foreach (var updates in new[] { await _container.Resolve<IUpdateService>().GetConnectIqUpdatesAsync(device), await _container.Resolve<IUpdateService>().GetConnectIqUpdatesAsync(plugged) })
            {
                var app = Assert.Single(updates.Apps);
                Assert.Equal(new Guid("a1000000-0000-0000-0000-000000000001"), app.AppId);
                Assert.Equal(12u, app.LatestInternalVersionNumber);
                Assert.Equal("Stand-in Weather", app.DisplayName);
            }
        }

        [Fact]
        public async Task TheConnectQueueIsRefusedWithNoAccountAndListsTheUnitsItemOnceSignedIn()
        {
            var device = DetectDevice();
            var service = _container.Resolve<IUpdateService>();

            // Before any auth is added for the unit, the queue request fails with
            // UnauthorizedException.
            await Assert.ThrowsAsync<UnauthorizedException>(() => service.GetConnectQueueAsync(device));

            // The stand-in account's sign-in for the unit, from the ticket its sign-in page hands back (messages.json queues one workout for the unit).
            var auth = await _container.Resolve<global::Networking.OAuth.ITicketExchanger>().GetConnectAuthAsync(new global::Networking.OAuth.ServiceTicket("ST-stand-in-account", "https://sso.example/"));
            // The Connect auth obtained from the ticket is stored under the unit's id, and the
            // repeated query then succeeds.
            _container.Resolve<IAuthManager>().AddNewAuth(new UnitId(ListedUnit), auth, null);
            var item = Assert.Single((await service.GetConnectQueueAsync(device)).Queue);
            Assert.Equal(1001, item.MessageId);
            Assert.Equal("FIT_TYPE_5", item.DeviceDataType);
            Assert.Equal("Tempo Run", item.DisplayName);
            Assert.False(item.IsUrlAbsolute);
        }

        /// <summary>An interface's calls go to an instance of it, but those of the named method to a replacement; it casts as the instance does.</summary>
        private sealed class Intercepted<T> : RealProxy, System.Runtime.Remoting.IRemotingTypeInfo
        {
            private readonly T _instance;
            private readonly string _method;
            private readonly Func<object[], object> _replacement;

            private Intercepted(T instance, string method, Func<object[], object> replacement)
                : base(typeof(T))
            {
                _instance = instance;
                _method = method;
                _replacement = replacement;
            }

            public string TypeName { get; set; }

            /// <summary>
            /// Lets the transparent proxy be cast to any type the wrapped instance is, not only to
            /// T.
            /// </summary>
            public bool CanCastTo(Type type, object proxy) => type.IsInstanceOfType(_instance);

            /// <summary>
            /// The transparent proxy carries every call on T to Invoke below.
            /// </summary>
            public static T Create(T instance, string method, Func<object[], object> replacement) => (T)new Intercepted<T>(instance, method, replacement).GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Matching is by name only, so every overload with that name goes to the
                // replacement. The replacement gets the raw argument array, and its return value
                // is passed back as is.
                var result = call.MethodName == _method ? _replacement(call.Args) : call.MethodBase.Invoke(_instance, call.Args);
                // No out arguments are returned (null, 0), so ref and out parameters are not
                // written back to the caller.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
