using System;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Xunit;

namespace Tests.Service
{
    /// <summary>The map update that a web install's endpoint (the stand-in server's) offers the listed virtual device.</summary>
    public partial class ServiceContainerTests
    {
        [Fact]
        public async Task TheWebInstallEndpointsMapForTheDeviceIsADetailedDeviceMapUpdateWithItsDownload()
        {
            var device = await AttachListedDeviceAsync();
            var endpoint = new Uri(new Uri(Environment.GetEnvironmentVariable(global::Networking.LegacyOverrides.ServicesBaseUrlVariable)), "web-install/map-update");

            var response = await _container.Resolve<IUpdateService>().GetExternalMapUpdatesAsync(new ExternalMapUpdateRequest { Device = device, Locale = "en-US", MapUpdateUri = endpoint });

            var update = response.Update.DeviceMapUpdate;
            Assert.Equal("Stand-in TopoActive Europe", update.DisplayName);
            Assert.Equal(2025, update.MajorVersion);
            var content = Assert.Single(update.Content);
            // The deliverable path stays relative, the same path the server's data folder uses for
            // files/gmap3d.img.
            Assert.Equal("files/gmap3d.img", content.Downloadable.DeliverablePathAndQuery.ToString());
            Assert.Null(response.Update.ComputerMapUpdate);
        }
    }
}
