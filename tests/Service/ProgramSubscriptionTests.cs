/*
 * Builds the program's own container through AppContainer, starts its device service, writes a
 * virtual device for the listed unit and waits for the subscription handler to report its
 * insertion, its sync starting and that sync's end. Each event completes a TaskCompletionSource,
 * and each wait is capped at 20 seconds so a missing event fails the test instead of hanging it.
 * The virtual device files and the unit's snapshot are removed in finally so later tests in the
 * collection do not find the unit.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Express;
using Dorleren.Omt.Express.Handlers;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Sync;
using Dorleren.Omt.Service.Sync;
using Tests.DeviceManagement;
using Tests.DeviceXmlUtil;
using Tests.Networking;
using Xunit;

namespace Tests.Service
{
    /// <summary>
    /// The service's messages in the program: its subscription handler, from the container that App builds
    /// (<see cref="AppContainer"/>, the screens' view models aside), hears what the service publishes in process.
    /// </summary>
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public class ProgramSubscriptionTests : IClassFixture<StandInServerFixture>
    {
        /// <summary>The unit that the stand-in server's data lists (units.json).</summary>
        private const uint ListedUnit = 3987654321;

        [Fact]
        public async Task AnAttachedDeviceAndItsSyncReachTheProgramsSubscriptionHandler()
        {
            // The virtual device written below goes into this folder, shared by the collection.
            Assert.NotNull(DeviceServiceTests.VirtualDevicesPath);
            // Fresh GUIDs are passed each run, and Type.EmptyTypes adds no extra types.
            var builder = await AppContainer.CreateBuilderAsync(Guid.NewGuid(), Dorleren.Omt.Service.Settings.ApplicationSettings.Get(),
                new global::Services.Analytics.AppInsightsAnalytics(Guid.NewGuid(), Guid.NewGuid()), Type.EmptyTypes);
            // The window that Windows sends device messages to does not exist here.
            builder.RegisterInstance<global::DeviceManagement.Detection.IWindowEventProvider>(new DeviceServiceTests.NoWindowEvents());
            using var container = builder.Build();
            var handler = container.Resolve<ISubscriptionHandler>();
            var inserted = new TaskCompletionSource<IDetailedDevice>();
            var started = new TaskCompletionSource<uint>();
            var completed = new TaskCompletionSource<SyncCompletedEventArgs>();
            handler.DeviceChanged += (sender, e) =>
            {
                // Only an insertion of the listed unit completes the source; other devices the
                // service reports are ignored.
                if (e.InsertedDevices.FirstOrDefault(d => d.UnitID == ListedUnit) is { } device)
                    inserted.TrySetResult(device);
            };
            // TrySetResult lets repeated events pass without throwing once the first has set the
            // result.
            handler.SyncStarted += (sender, e) => started.TrySetResult(e.UnitId);
            handler.SyncCompleted += (sender, e) => completed.TrySetResult(e);

            // The service starts before the device is written, so the unit arrives as an insertion
            // the handler reports.
            await container.Resolve<global::DeviceManagement.IDeviceService>().StartAsync();
            DeviceServiceTests.WriteVirtualDevice("subscribed", DeviceXmlSample.Xml.Replace("3912345678", ListedUnit.ToString()).Replace("006-B1234-00", "006-B3113-00"), ListedUnit);
            try
            {
                // Wait returns false after 20 seconds and fails the assertion; Result is read only
                // once it returned true.
                Assert.True(inserted.Task.Wait(TimeSpan.FromSeconds(20)));
                await container.Resolve<ISyncService>().StartSyncAsync(new CompoundSyncRequest { Device = inserted.Task.Result });

                Assert.True(started.Task.Wait(TimeSpan.FromSeconds(20)));
                Assert.Equal(ListedUnit, started.Task.Result);
                // The stand-in refuses the sync download to a client with no account.
                Assert.True(completed.Task.Wait(TimeSpan.FromSeconds(20)));
                Assert.False(completed.Task.Result.IsSuccessful);
                Assert.Equal(ListedUnit, completed.Task.Result.UnitId);
            }
            finally
            {
                // Deletes the virtual device's files by name and the unit's JSON snapshot, even
                // when an assertion has failed.
                foreach (var file in Directory.GetFiles(DeviceServiceTests.VirtualDevicesPath, "subscribed.*").Append(Path.Combine(DeviceServiceTests.VirtualDevicesPath, ListedUnit + ".json")))
                {
                    File.Delete(file);
                }
            }
        }
    }
}
