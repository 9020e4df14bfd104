/*
 * Resolves networking services from the shared server fixture's container and checks them against
 * that server. The tests cover software and map update lists for a listed and an unknown unit or
 * part number, a whole download and a resumed download, and an MD5 check. They also cover a
 * sign-in link with no customer, base URLs taken from environment variables, and how an error
 * status, a duplicate upload and a refusal surface.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Networking;
using Networking.Connect;
using Networking.DownloadManager;
using Networking.OAuth;
using Networking.Omt;
using Networking.Omt.Dto.UniversalMaps;
using Networking.SyncServices;
using Xunit;

namespace Tests.Networking
{
    public class NetworkingModuleTests : IClassFixture<StandInServerFixture>
    {
        /// <summary>
        /// The unit the server lists updates for; unit 1 is used as a unit it does not know.
        /// </summary>
        private const uint ListedUnit = 3987654321;
        private readonly StandInServerFixture _fixture;

        public NetworkingModuleTests(StandInServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task SoftwareUpdatesAreTheNewerOnesListedForTheUnitAndNoneForAnUnknownUnit()
        {
            var deviceSoftware = _fixture.Container.Resolve<IDeviceSoftware>();

            // Asks from version 2.50; only the newer listed update, 2.70, is expected back.
            var listed = await deviceSoftware.GetDeviceSoftwareUpdatesAsync(new UnitId(ListedUnit), "006-B3113-00", "2.50");
            var unknown = await deviceSoftware.GetDeviceSoftwareUpdatesAsync(new UnitId(1), "006-B3113-00", "2.50");

            var update = Assert.Single(listed.Updates);
            Assert.Equal("2.70", update.DisplayVersion);
            Assert.True(update.IsPrimaryFirmware);
            Assert.Empty(unknown.Updates);
        }

        [Fact]
        public async Task MapUpdatesAreTheMapsListedForThePartNumberInTheDeviceDescription()
        {
            var universalMaps = _fixture.Container.Resolve<IUniversalMaps>();
            var options = new UpdateOptions(MapGroupingMode.Product, MapExtractionOption.Files);

            // The request carries a device description XML, and only its part number differs
            // between the two calls.
            var listed = await universalMaps.GetUpdatesAsync(new GetUpdatesRequest("<Device><Model><PartNumber>006-B3113-00</PartNumber></Model></Device>", options));
            var unknown = await universalMaps.GetUpdatesAsync(new GetUpdatesRequest("<Device><Model><PartNumber>006-B0000-00</PartNumber></Model></Device>", options));

            var map = Assert.Single(listed.Maps);
            Assert.Equal(2025, map.Release.MajorVersion);
            Assert.Equal("gmap3d.img", map.InstallOptions.Single().Identifier.Value);
            Assert.Empty(unknown.Maps);
        }

        [Fact]
        public async Task DownloadOfAListedFileArrivesWhole()
        {
            // The update's deliverable supplies the URL, size and MD5 that the download is checked
            // against.
            var update = (await _fixture.Container.Resolve<IDeviceSoftware>().GetDeviceSoftwareUpdatesAsync(new UnitId(ListedUnit), "006-B3113-00", "2.50")).Updates.Single();
            // The GUID folder is not created here, so the download manager must create it; the
            // test deletes it afterwards.
            var target = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), update.Installation.FileName);

            await _fixture.Container.Resolve<IDownloadManager>().DownloadFileAsync(
                new Downloadable(new Uri(update.Deliverable.DownloadUrl), update.Deliverable.SizeInBytes, update.Deliverable.Md5, target),
                CancellationToken.None);

            // The downloaded bytes must equal the file the server serves from its data folder.
            Assert.Equal(File.ReadAllBytes(Path.Combine(_fixture.DataFolder, "files", "GUPDATE.GCD")), File.ReadAllBytes(target));
            Directory.Delete(Path.GetDirectoryName(target), true);
        }

        [Fact]
        public async Task DownloadResumesAPartLeftByAnEarlierTryAndRefusesBytesThatDoNotMatch()
        {
            var source = File.ReadAllBytes(Path.Combine(_fixture.DataFolder, "files", "GUPDATE.GCD"));
            var url = new Uri(Environment.GetEnvironmentVariable(LegacyOverrides.ServicesBaseUrlVariable) + "files/GUPDATE.GCD");
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var resumed = Path.Combine(folder, "resumed.gcd");
            // Writes the first 1000 bytes as the target's .part file, as an interrupted earlier
            // try would leave it.
            File.WriteAllBytes(resumed + ".part", source.Take(1000).ToArray());
            var downloadManager = _fixture.Container.Resolve<IDownloadManager>();

            // No MD5 is given, so only the size is known for the resumed download.
            await downloadManager.DownloadFileAsync(new Downloadable(url, source.Length, null, resumed), CancellationToken.None);
            var refused = Path.Combine(folder, "refused.gcd");
            // The MD5 given does not match the file's bytes, so the download throws
            // InvalidDataException.
            await Assert.ThrowsAsync<InvalidDataException>(() => downloadManager.DownloadFileAsync(new Downloadable(url, source.Length, "00000000000000000000000000000000", refused), CancellationToken.None));

            Assert.Equal(source, File.ReadAllBytes(resumed));
            // After a mismatch, neither the target file nor its .part file may remain.
            Assert.False(File.Exists(refused) || File.Exists(refused + ".part"));
            Directory.Delete(folder, true);
        }

        [Fact]
        public async Task WithNoCustomerSignedInAPageOpensAsItIs()
        {
            var ssoRequests = _fixture.Container.Resolve<ISsoRequests>();

            // No customer is signed in, so the URL is expected back unchanged.
            var url = await ssoRequests.GetAutoLoginUrlAsync("https://shop.example/orders");

            Assert.Equal(new Uri("https://shop.example/orders"), url);
        }

        [Fact]
        public void AServiceOwnSettingWinsOverTheServicesRoot()
        {
            // The environment variable is named after the property and overrides the value derived
            // from the services root.
            Environment.SetEnvironmentVariable(nameof(LegacyOverrides.SsoBaseUrl), "http://127.0.0.1:1/own/");
            try
            {
                Assert.Equal("http://127.0.0.1:1/own/", LegacyOverrides.SsoBaseUrl);
            }
            finally
            {
                // Cleared in finally because the process environment is shared with later tests,
                // which expect the root-derived value.
                Environment.SetEnvironmentVariable(nameof(LegacyOverrides.SsoBaseUrl), null);
            }

            // Without its own variable, the SSO URL is the services root variable's value followed
            // by sso/.
            Assert.Equal(Environment.GetEnvironmentVariable(LegacyOverrides.ServicesBaseUrlVariable) + "sso/", LegacyOverrides.SsoBaseUrl);
        }

        [Fact]
        public async Task AnErrorStatusSurfacesAsRestRequestExceptionWithTheStatus()
        {
            // Unit 1 is not listed, so the server answers 404 and the call throws
            // RestRequestException.
            var unitService = _fixture.Container.Resolve<Func<UnitId, IUnitService>>()(new UnitId(1));

            var error = await Assert.ThrowsAsync<RestRequestException>(() => unitService.GetUnitDisplayInfoAsync("006-B3113-00"));

            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
            // The exception keeps the response body, so callers can read the server's message.
            Assert.Contains("not found", error.Response.Content);
        }

        [Fact]
        public async Task AnUploadTellsItsImportResultAndAFileSentTwiceIsADuplicate()
        {
            var upload = _fixture.Container.Resolve<ISyncUploadService>();
            var uri = new Uri(LegacyOverrides.SyncBaseUrl + "upload-service/upload");
            var data = Guid.NewGuid().ToByteArray();

            // The same bytes are uploaded twice; the first import has no failures, and the second
            // reports a single failure with message code 202.
            var first = await upload.UploadItemAsync(AuthType.NoToken, UploadType.Normal, uri, data, true);
            var second = await upload.UploadItemAsync(AuthType.NoToken, UploadType.Normal, uri, data, true);

            Assert.Empty(first.DetailedImportResult.Failures);
            Assert.Equal(202, second.DetailedImportResult.Failures.Single().Messages.Single().Code);
        }

        [Fact]
        public async Task ARefusalSurfacesAsTheExceptionThatItsServiceCallersCatch()
        {
            // Both services are made through their factory functions, one from a unit id and one
            // from a customer GUID.
            var connectDevice = _fixture.Container.Resolve<Func<UnitId, IDeviceService>>()(new UnitId(ListedUnit));
            var charts = _fixture.Container.Resolve<Func<CustomerGuid, IMarineChartService>>()(new CustomerGuid(Guid.NewGuid()));

            // The two clients surface a refusal differently: the device service throws
            // HttpRequestManagerException and the chart service throws ITAuthorizationException.
            var connect = await Assert.ThrowsAsync<HttpRequestManagerException>(() => connectDevice.GetConnectNicknameAsync());
            await Assert.ThrowsAsync<ITAuthorizationException>(() => charts.GetChartsForCustomerAsync("en-US"));

            // The device service's exception carries the status, which is 401 Unauthorized.
            Assert.Equal(HttpStatusCode.Unauthorized, connect.StatusCode);
        }
    }
}
