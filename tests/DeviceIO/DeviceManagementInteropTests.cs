/*
 * Connects a virtual device to a DeviceService whose connect and disconnect messages feed the
 * static DeviceManagementInterop. It checks that the interop returns the service's own device and
 * manager by unit id, and drops them once the device is marked disconnected. The shared xunit
 * collection keeps this test from running alongside DeviceServiceTests, which use the same virtual
 * devices folder.
 */
using System.IO;
using System.Threading.Tasks;
using DeviceManagement.Messages;
using Dorleren.Omt.Device.IO.DotNet;
using Services;
using Tests.DeviceManagement;
using Tests.DeviceXmlUtil;
using Xunit;

namespace Tests.DeviceIO
{
    /// <summary>
    /// The interop, wired to the device service as the service layer wires it, follows a virtual
    /// device's connection.
    /// </summary>
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public class DeviceManagementInteropTests
    {
        [Fact]
        public async Task ConnectedDeviceIsReachedByUnitIdUntilItDisconnects()
        {
            DeviceServiceTests.WriteVirtualDevice("trail", DeviceXmlSample.Xml, 3912345678);
            var subscriptions = new SubscriptionService();
            subscriptions.Subscribe<DeviceConnectedMessage>(DeviceManagementInterop.DeviceConnected);
            subscriptions.Subscribe<DeviceDisconnectedMessage>(DeviceManagementInterop.DeviceDisconnected);
            using var service = DeviceServiceTests.CreateService(subscriptions);
            // DeviceService is a static property, so it is set here, before the service starts and
            // the connect message can arrive.
            DeviceManagementInterop.DeviceService = service;

            var device = await DeviceServiceTests.StartAndFindAsync(service, 3912345678);

            Assert.Same(device, DeviceManagementInterop.GetDevice(3912345678));
            Assert.Same(service.GetManager(device), DeviceManagementInterop.GetDeviceManager(3912345678));
            await DeviceServiceTests.DisconnectAsync("trail");
            // Disconnection is handled asynchronously, so the lookup is polled up to 100 × 50 ms,
            // about 5 s, before the manager is checked.
            for (int i = 0; i < 100 && DeviceManagementInterop.GetDevice(3912345678) != null; i++)
            {
                await Task.Delay(50);
            }

            Assert.Null(DeviceManagementInterop.GetDeviceManager(3912345678));
        }
    }
}
