using System;
using System.IO;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Garage;
using Dorleren.Omt.Service.Update.Map;
using Tests.DeviceManagement;
using Tests.DeviceXmlUtil;
using Tests.Networking;
using Tests.Service;
using Xunit;

namespace Tests.ServiceContent
{
    /// <summary>
    /// The update service's Gemini map updates and garage content, from the container as the program builds it,
    /// against the stand-in server's data (gemini.json, garage.json).
    /// </summary>
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public class UpdateContentTests : IClassFixture<StandInServerFixture>, IDisposable
    {
        private readonly StandInServerFixture _fixture;
        private readonly IContainer _container = ServiceContainerTests.BuildContainer();

        public UpdateContentTests(StandInServerFixture fixture)
        {
            _fixture = fixture;
        }

        public void Dispose() => _container.Dispose();

        /// <summary>A device of the part number that gemini.json lists, holding the given update file.</summary>
        private static DorlerenDevice Device(uint unitId, string updateFilePartNumber)
        {
            // Replace acts on every "<UpdateFile>" of the sample, placing an extra update file
            // with the given part number before each one, so the device reports that part as
            // present.
            var xml = DeviceXmlSample.Xml.Replace("3912345678", unitId.ToString()).Replace("006-B1234-00", "006-B3113-00")
                .Replace("<UpdateFile>", $"<UpdateFile><PartNumber>{updateFilePartNumber}</PartNumber></UpdateFile><UpdateFile>");
            return new DorlerenDevice(global::DeviceXmlUtil.Serializer.Deserialize(xml), null, 1, 1, new MassStorageMountPoint(unitId, "/", null, null));
        }

        [Fact]
        public async Task AGeminiReleaseIsAnUpdateOrAReinstallWhenTheDeviceHoldsItsSections_AndItsInstalledSectionsAreRecordedCompleted()
        {
            var service = _container.Resolve<IUpdateService>();
            // 010-G0001-01 is not the release's section 010-G0001-00, so this device gets the
            // release as an update. The second device below holds 010-G0001-00 and gets it as a
            // reinstall.
            var device = Device(3955501301, "010-G0001-01");

            var response = await service.GetGeminiMapUpdatesAsync(new GeminiMapUpdateRequest { Device = device, Locale = "en-US" }, null, null);
            var installed = await service.GetGeminiMapUpdatesAsync(new GeminiMapUpdateRequest { Device = Device(3955501301, "010-G0001-00") }, null, null);

            var update = Assert.Single(response.Updates);
            Assert.Empty(response.Reinstalls);
            Assert.Equal("Stand-in City Map Europe", update.Release.ProductGroupName);
            Assert.Equal("2026.10", update.ReleaseVersion);
            // The expected size is read from the file the fixture serves, so it follows whatever
            // gmap3d.img the data folder holds.
            Assert.Equal(new FileInfo(Path.Combine(_fixture.DataFolder, "files", "gmap3d.img")).Length, update.TotalSizeOfContent);
            Assert.Empty(installed.Updates);
            Assert.Single(installed.Reinstalls);

            // Marking the sections completed stores their update key ids under CompletedUpdates in
            // the device's data store, which the next lines read.
            await service.SetCompletedGeminiUpdatesAsync(new SetCompletedGeminiUpdatesRequest { Device = device, Sections = update.Sections });
            var store = await _container.Resolve<IDeviceService>().GetDataStoreAsync(new GetDataStoreRequest { Device = device, DataStoreId = "Dorleren.Omt.Service.Update.CompletedUpdates" });
            Assert.Contains(new UpdateKey(UpdateType.Map, "010-G0001-00").Id, store.DataStore.GetStringList("CompletedUpdates"));
        }

        [Fact]
        public async Task TheGaragesVehicleAndVoiceComeWithTheirDownloads_AndTheCollectionWithTheItemsItBundles()
        {
            var garage = await _container.Resolve<IUpdateService>().GetGarageContentAsync();

            var vehicle = Assert.Single(garage.Vehicles);
            var voice = Assert.Single(garage.Voices);
            var collection = Assert.Single(garage.Collections);
            Assert.Equal(GarageContentType.Vehicle, vehicle.ContentType);
            Assert.Equal("Stand-in Camper", vehicle.DisplayName);
            Assert.Equal("/files/camper.srf", vehicle.DeliverablePathAndQuery.ToString());
            Assert.Equal(new FileInfo(Path.Combine(_fixture.DataFolder, "files", "camper.srf")).Length, vehicle.Size);
            Assert.Equal("Voices", voice.DataTypeName);
            // The collection's related updates must be the vehicle and the voice, in that order.
            Assert.Equal(new[] { vehicle, voice }, collection.RelatedUpdates);
        }
    }
}
