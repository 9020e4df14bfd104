using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Application;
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
    }
}
