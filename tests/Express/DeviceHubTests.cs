using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Service.Device;
using Tests.DeviceManagement;
using Tests.DeviceXmlUtil;
using Tests.Networking;
using Tests.Service;
using Xunit;

namespace Tests.Express
{
    /// <summary>
    /// The device list that the hub shows, through the container as App builds it (its service, networking and
    /// device repository lines), with a virtual device attached.
    /// </summary>
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public class DeviceHubTests : IClassFixture<StandInServerFixture>, IDisposable
    {
        /// <summary>The unit that the stand-in server's data lists (units.json).</summary>
        private const uint HubUnit = 3987654321;

        private readonly IContainer _container;

        public DeviceHubTests(StandInServerFixture fixture)
        {
            var builder = ServiceContainerTests.CreateBuilder();
            builder.RegisterType<DeviceRepository>().As<IDeviceRepository>().WithParameter(new TypedParameter(typeof(string), "Dorleren.Omt.Express.DeviceList")).SingleInstance();
            _container = builder.Build();
        }

        public void Dispose()
        {
            _container.Dispose();
            foreach (var file in Directory.GetFiles(DeviceServiceTests.VirtualDevicesPath, "hub.*").Append(Path.Combine(DeviceServiceTests.VirtualDevicesPath, HubUnit + ".json")))
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task AnAttachedDeviceAddedToTheListIsListedAndAnnounced()
        {
            await _container.Resolve<global::DeviceManagement.IDeviceService>().StartAsync();
            DeviceServiceTests.WriteVirtualDevice("hub", DeviceXmlSample.Xml.Replace("3912345678", HubUnit.ToString()).Replace("006-B1234-00", "006-B3113-00"), HubUnit);
            IDetailedDevice attached = null;
            for (var i = 0; i < 100 && attached == null; i++)
            {
                await Task.Delay(50);
                attached = await _container.Resolve<IDeviceService>().GetAttachedDeviceAsync(HubUnit);
            }

            Assert.NotNull(attached);
            var repository = _container.Resolve<IDeviceRepository>();
            var changes = new List<DevicesChangedEventArgs>();
            repository.DevicesChanged += (sender, args) => changes.Add(args);

            await repository.AddDeviceAsync(new ClientDevice(attached, new DeviceSettings { RegistrationEmail = "owner@example.com" }));

            var listed = (await repository.GetAllDevicesAsync()).Single(d => d.UnitId == HubUnit);
            Assert.Equal("owner@example.com", listed.Settings.RegistrationEmail);
            Assert.Equal(HubUnit, Assert.Single(changes).Find(HubUnit).UnitId);

            await repository.RemoveDeviceAsync(listed);
            Assert.DoesNotContain(await repository.GetAllDevicesAsync(), d => d.UnitId == HubUnit);
            Assert.Equal(HubUnit, Assert.Single(changes[1].RemovedDevices).UnitId);
        }
    }
}
