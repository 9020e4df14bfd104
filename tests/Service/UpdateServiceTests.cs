using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Networking.Omt;
using Tests.DeviceXmlUtil;
using Tests.Networking;
using Xunit;

namespace Tests.Service
{
    /// <summary>
    /// The update service against the stand-in server, whose data lists software and a map for the unit 3987654321.
    /// </summary>
    [Collection(nameof(Tests.DeviceManagement.DeviceServiceTests.VirtualDevicesPath))]
    public class UpdateServiceTests : IClassFixture<StandInServerFixture>
    {
        private readonly StandInServerFixture _fixture;

        public UpdateServiceTests(StandInServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Builds the device by plain string replacement on the sample XML: the sample's unit ID,
        /// its part number and its software version 520 are swapped for the arguments. The device
        /// gets a mass storage mount point rooted at "/" for the same unit.
        /// </summary>
        private static DorlerenDevice Device(uint unitId, string partNumber, string softwareVersion)
        {
            var xml = DeviceXmlSample.Xml.Replace("3912345678", unitId.ToString()).Replace("006-B1234-00", partNumber)
                .Replace("<SoftwareVersion>520<", $"<SoftwareVersion>{softwareVersion}<");
            return new DorlerenDevice(global::DeviceXmlUtil.Serializer.Deserialize(xml), null, 1, 1, new MassStorageMountPoint(unitId, "/", null, null));
        }

        [Fact]
        public async Task TheSoftwareNewerThanTheDevicesIsListedWithItsDownloadAndAnUnknownUnitHasNone()
        {
            using var container = ServiceContainerTests.BuildContainer();
            var service = container.Resolve<IUpdateService>();

            // Both devices report version 2.50 of the same part and differ only in unit ID, so the
            // unit alone decides whether anything is offered.
            var listed = await service.GetSoftwareUpdatesAsync(new SoftwareUpdateRequest { Device = Device(3987654321, "006-B3113-00", "2.50") });
            var unknown = await service.GetSoftwareUpdatesAsync(new SoftwareUpdateRequest { Device = Device(42, "006-B3113-00", "2.50") });

            var update = Assert.Single(listed.Updates);
            Assert.Equal("006-B3113-00", update.PartNumber);
            // The listed software, 2.70, is newer than the device's 2.50.
            Assert.Equal("2.70", update.Version);
            Assert.True(update.IsPrimaryFirmware);
            // Only the end of the download path is compared, so the server's host and port play no
            // part.
            Assert.EndsWith("GUPDATE.GCD", update.Downloadable.DeliverablePathAndQuery.ToString());
            Assert.Empty(unknown.Updates);
        }

        [Fact]
        public async Task TheMapUpdateListedForTheUnitComesWithItsContentToDownloadAndAnUnknownUnitHasNone()
        {
            using var container = ServiceContainerTests.BuildContainer();
            var service = container.Resolve<IUpdateService>();

            var listed = await service.GetMapUpdatesAsync(new MapUpdateRequest { Device = Device(3987654321, "006-B3113-00", "2.50"), Locale = "en-US" });
            var unknown = await service.GetMapUpdatesAsync(new MapUpdateRequest { Device = Device(42, "006-B3113-00", "2.50"), Locale = "en-US" });

            // Assert.Single fails if the server offers more than one map for the unit.
            var map = Assert.Single(listed.Updates).DeviceMapUpdate;
            Assert.Equal("Stand-in TopoActive Europe", map.DisplayName);
            Assert.Equal(new UpdateKey(UpdateType.Map, "Stand-in TopoActive Europe", 2025, 20), map.UpdateKey);
            // Recommended picks the content to install from the map update; here it must be the
            // 010-S0001-00 image.
            var content = map.Recommended();
            Assert.Equal("010-S0001-00", content.PartNumber);
            Assert.EndsWith("gmap3d.img", content.Downloadable.DeliverablePathAndQuery.ToString());
            // The single offer appears only as an update, with no reinstall beside it.
            Assert.Empty(listed.Reinstalls);
            Assert.Empty(unknown.Updates);
        }
    }
}
