using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Autofac;
using Networking;
using Networking.DownloadManager;
using Networking.Omt;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.UniversalMaps;
using Operations;
using Operations.Map;
using Services;
using Tests.DeviceManagement;
using Tests.DeviceXmlUtil;
using Tests.Networking;
using Xunit;
using DeliverableOption = Networking.Omt.Dto.UniversalMaps.DeliverableOption;

namespace Tests.Operations
{
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public class UniversalMapUpdateOperationTests : IClassFixture<StandInServerFixture>
    {
        /// <summary>
        /// Held for its data folder, where the map file is read from, and its container, which
        /// supplies the download manager.
        /// </summary>
        private readonly StandInServerFixture _fixture;

        public UniversalMapUpdateOperationTests(StandInServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task AMapFileThatFitsOnceTheReplacedMapsAreRemovedIsInstalled()
        {
            // The device has 2000 bytes free; removing the old map that the second map replaces frees 10000 more.
            DeviceServiceTests.WriteVirtualDevice("trail", DeviceXmlSample.Xml, 3912345678, ("old.img", 10000));
            var snapshot = Path.Combine(DeviceServiceTests.VirtualDevicesPath, "3912345678.json");
            // Every occurrence of 1073741824, which is 1 << 30, in the unit's snapshot becomes
            // 12000; less old.img's 10000 bytes that matches the 2000 free noted above.
            File.WriteAllText(snapshot, File.ReadAllText(snapshot).Replace((1UL << 30).ToString(), "12000"));
            var subscriptions = new SubscriptionService();
            using var service = DeviceServiceTests.CreateService(subscriptions);
            var device = await DeviceServiceTests.StartAndFindAsync(service, 3912345678);
            var file = Path.Combine(_fixture.DataFolder, "files", "gmap3d.img");
            using var md5 = MD5.Create();
            var deliverable = new DeliverableOption { Url = "files/gmap3d.img", Type = UrlType.http, SizeInBytes = (ulong)new FileInfo(file).Length, Md5 = BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(file))).Replace("-", "") };
            // Downloads go to the base URL held in the environment variable, with no failover
            // hosts.
            var hosts = new DownloadHosts { ForegroundPrimaryHost = Environment.GetEnvironmentVariable(LegacyOverrides.ServicesBaseUrlVariable), FailoverHosts = new List<string>() };
            // Builds a request with one install option holding one file; any files to remove
            // become the map's FilesToRemove.
            UniversalMapRequest Request(string fileName, params FileToRemove[] filesToRemove)
            {
                // The with expression copies the deliverable with only its type changed to
                // Offline, so the file is listed twice.
                var option = new MapInstallOption { Identifier = new MapInstallIdentifier(fileName), DisplayName = fileName, Files = new[] { new MapContent { FileName = fileName, DeliverableOptions = new[] { deliverable, deliverable with { Type = UrlType.Offline } } } } };
                return new UniversalMapRequest(new UniversalMap { DisplayName = fileName, DownloadHosts = hosts, FilesToRemove = filesToRemove, InstallOptions = new[] { option } }, option, MapAction.InstallInternal);
            }

            // One NoUnlocks instance serves as map activation and another as analytics; both
            // requests go to one operation, first before second.
            using var operation = new UniversalMapUpdateOperation(service, _fixture.Container.Resolve<IDownloadManager>(), new FileSystem(), new NoUnlocks(), new NoUnlocks(), subscriptions, device,
                new[] { Request("first.img"), Request("second.img", new FileToRemove { FileName = "old.img" }) });
            await operation.RunAsync();

            // Checking Exception first makes a failed run report its exception rather than only a
            // wrong status.
            Assert.Null(operation.Exception);
            Assert.Equal(OperationStatus.Succeeded, operation.Status);
            var manager = service.GetManager(device);
            Assert.True(await manager.FileExistsAsync("first.img"));
            Assert.True(await manager.FileExistsAsync("second.img"));
            // old.img was named only in the second request's FilesToRemove.
            Assert.False(await manager.FileExistsAsync("old.img"));
        }

        [Fact]
        public async Task AnUninstallWhoseFileCannotBeDeletedIsReportedAsFailed()
        {
            DeviceServiceTests.WriteVirtualDevice("trail", DeviceXmlSample.Xml, 3912345678);
            var subscriptions = new SubscriptionService();
            using var service = DeviceServiceTests.CreateService(subscriptions);
            var device = await DeviceServiceTests.StartAndFindAsync(service, 3912345678);
            // The device refuses to delete a file with no name.
            var map = new UniversalMapRequest(new UniversalMap { DisplayName = "old", FilesToRemove = new[] { new FileToRemove { FileName = "" } } }, null, MapAction.UninstallInternal);

            // The request has no install option and uses UninstallInternal, so the refused removal
            // is what decides the outcome.
            using var operation = new UniversalMapUpdateOperation(service, _fixture.Container.Resolve<IDownloadManager>(), new FileSystem(), new NoUnlocks(), new NoUnlocks(), subscriptions, device, new[] { map });
            await operation.RunAsync();

            Assert.Equal(OperationStatus.Failed, operation.Status);
        }

        /// <summary>Activation that unlocks nothing, as for maps that need no unlock; nothing is tracked.</summary>
        private sealed class NoUnlocks : IUniversalMaps, AnalyticsApi.IAnalyticsProvider
        {
            /// <summary>
            /// Any call here throws NotSupportedException, which would end the operation with an
            /// error.
            /// </summary>
            public Task<GetUpdatesResponse> GetUpdatesAsync(GetUpdatesRequest request) => throw new NotSupportedException();

            /// <summary>
            /// Activation succeeds with an empty unlock array.
            /// </summary>
            public Task<ActivateUpdatesResponse> ActivateAsync(ActivateUpdatesRequest request) => Task.FromResult(new ActivateUpdatesResponse { Unlocks = new MapUnlock[0] });

            /// <summary>
            /// Analytics events and exceptions are dropped.
            /// </summary>
            public void TrackEvent(string name, IDictionary<string, string> properties = null) { }

            public void TrackException(Exception exception, bool isFatal = false, AnalyticsApi.OperationContext context = null, IDictionary<string, string> properties = null) { }
        }
    }
}
