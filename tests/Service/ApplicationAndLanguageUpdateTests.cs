using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Operation.Language;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Application;
using Dorleren.Omt.Service.Update.Language;
using Tests.DeviceXmlUtil;
using Tests.DeviceManagement;
using Tests.Networking;
using Xunit;

namespace Tests.Service
{
    /// <summary>
    /// The update service's checks for this program's own update and for a device's language packs through the service
    /// container, against the stand-in server (applications.json, software.json).
    /// </summary>
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public class ApplicationAndLanguageUpdateTests : IClassFixture<StandInServerFixture>
    {
        public ApplicationAndLanguageUpdateTests(StandInServerFixture fixture)
        {
        }

        [Fact]
        public async Task TheProgramsNewerReleaseIsOfferedWithItsDownloadAndNoneToTheNewestVersion()
        {
            using var container = ServiceContainerTests.BuildContainer();
            var service = container.Resolve<IUpdateService>();

            var older = await service.GetApplicationUpdateAsync(new GetApplicationUpdateRequest { ApplicationName = "express-windows", Version = "5.2.0.0" });
            var newest = await service.GetApplicationUpdateAsync(new GetApplicationUpdateRequest { ApplicationName = "express-windows", Version = "9.1.0" });

            Assert.Equal("9.1.0", older.Update.NewVersionNumber);
            Assert.False(older.Update.IsRequiredUpdate);
            Assert.EndsWith("/files/ExpressSetup.txt", older.Update.Downloadable.DeliverablePathAndQuery.ToString());
            Assert.Null(newest.Update);
        }

        [Fact]
        public async Task TheSoftwareForOneLanguageIsOfferedAsThatLanguagesPack()
        {
            // The stand-in offers this unit's part number one software update with the locale "de".
            var xml = DeviceXmlSample.Xml.Replace("3912345678", "3987650002").Replace("006-B1234-00", "006-B4000-00").Replace("<SoftwareVersion>520<", "<SoftwareVersion>3.00<");
            // The mount point's unit ID matches the unit written into the edited XML.
            var device = new DorlerenDevice(global::DeviceXmlUtil.Serializer.Deserialize(xml), null, 1, 1, new MassStorageMountPoint(3987650002, "/", null, null));
            using var container = ServiceContainerTests.BuildContainer();

            // The request names the locale de-DE while the pack is reported as de.
            var packs = await container.Resolve<IUpdateService>().GetLanguagePacksAsync(new LanguagePackRequest(device, "de-DE"));

            var pack = Assert.Single(packs.Updates);
            Assert.Equal("de", pack.DisplayName);
            Assert.Equal("3.10", Assert.Single(pack.SoftwareUpdates).Version);
        }

        [Fact]
        public void AThreeLetterLanguageIsNotTakenForTheTwoLetterLanguageItStartsWith()
        {
            // The update wizard normalizes the device's language, and a map's language packs are picked by the helper's.
            Assert.Equal("de", LocaleHelper.NormalizeLocale("de-AT"));
            // fil-PH gives null instead of a match on its first two letters.
            Assert.Null(LocaleHelper.NormalizeLocale("fil-PH"));
            // The helper's normalizer also returns null for fil, given here with an underscore.
            Assert.Null(new LanguagePackHelper().NormalizeLocale("fil_PH"));
        }
    }
}
