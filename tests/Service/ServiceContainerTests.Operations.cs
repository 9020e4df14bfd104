using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Xunit;

namespace Tests.Service
{
    /// <summary>The operations that the update wizards start through the operation service, on the listed virtual device.</summary>
    public partial class ServiceContainerTests
    {
        private async Task<(IDetailedDevice Device, ISoftwareUpdate Update)> ListedDeviceAndItsUpdateAsync()
        {
            var device = await AttachListedDeviceAsync();
            return (device, (await _container.Resolve<IUpdateService>().GetSoftwareUpdatesAsync(new SoftwareUpdateRequest { Device = device })).Updates.Single());
        }

        /// <summary>The size of each firmware file in the device's updates folder.</summary>
        private long[] InstalledFirmware(IDetailedDevice device)
        {
            var io = _container.Resolve<IDeviceIO>();
            return io.EnumerateInternal(device.MountPoint, Path.Combine("Dorleren", "Updates"), false).Select(f => io.FileSizeInternal(device.MountPoint, f)).ToArray();
        }

        [Fact]
        public async Task TheImportantSoftwareUpdateInstallsThePrimaryFirmwareAndCompletes()
        {
            var (device, update) = await ListedDeviceAndItsUpdateAsync();
            var operations = _container.Resolve<IOperationService>();

            var token = operations.StartImportantSoftwareUpdate(new UpdateImportantSoftwareRequest { Device = device, Updates = new List<ISoftwareUpdate> { update }, FailOnDisconnectedDevice = true }).Token;
            var response = await operations.GetImportantSoftwareResultAsync(new OperationRequest { Token = token });

            Assert.Equal(UpdateSoftwareStatus.Complete, response.UpdateStatus);
            Assert.Equal(new[] { 35000L }, InstalledFirmware(device));
        }

        [Fact]
        public async Task TheGartavikUpdateWithNoMapToReinstallInstallsItsSoftware()
        {
            var (device, update) = await ListedDeviceAndItsUpdateAsync();
            var operations = _container.Resolve<IOperationService>();

            var token = operations.StartGartavikSoftwareUpdate(new GartavikUpdateSoftwareRequest { Device = device, Updates = new List<ISoftwareUpdate> { update }, Reinstalls = new List<DetailedMapUpdate>() }).Token;

            Assert.True(await _container.Resolve<IOperationManager>().GetTask<bool>(token));
            Assert.Equal(new[] { 35000L }, InstalledFirmware(device));
        }
    }
}
