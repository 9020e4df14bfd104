/*
 * Three tests of the DeviceHubTests partial class, using its container, its Answers and
 * NoWindowNavigation proxies and its attached-device helper. The navigation bar is resolved after
 * ActiveItem has a card set and must then follow device changes on ActiveItem. The hub badge and
 * the sync notification helper are given the same update check result and must count its universal
 * maps alike. The music tab loads a very large computer library and an empty device, and two
 * categories are chosen in quick succession.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Express;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.DeviceHub;
using Dorleren.Omt.Express.UI.Media;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Media;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Media;
using Networking.Omt.Dto.UniversalMaps;
using Xunit;

namespace Tests.Express
{
    /// <summary>The navigation bar, the hub's update badges and the music tab, made as the hub and its pages make them.</summary>
    public partial class DeviceHubTests
    {
        [Fact]
        public void TheNavigationBarShowsTheActiveCardItIsMadeWithAndLetsGoOfADeviceSetToNone()
        {
            var activeItem = _container.Resolve<ActiveItem>();
            // Set before the bar is resolved, so the bar must read the card when it is made.
            activeItem.UpdatableSdCard = new UpdatableSdCard(Guid.NewGuid(), "Lake Charts");

            var bar = _container.Resolve<NavigationBarViewModel>();

            Assert.Equal("Lake Charts", bar.NavigationBarUpdatableSd.DisplayName);
            // Set after the bar exists, so the bar must follow ActiveItem; Answers gives UnitId
            // and Model, and every other member returns its type's default.
            activeItem.Device = Answers.Of<IClientDevice>(("UnitId", 11u), ("Model", "Stand-in Watch"));
            Assert.Equal("Stand-in Watch", bar.NavigationBarDevice.FriendlyName);
            var changed = new List<string>();
            // The handler is on the object the bar holds now, so the asserts pass only if that
            // same object raises both changes when the device is cleared.
            bar.NavigationBarDevice.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);
            activeItem.Device = null;
            Assert.Contains(nameof(NavigationBarDeviceViewModel.Device), changed);
            Assert.Contains(nameof(NavigationBarDeviceViewModel.FriendlyName), changed);
        }

        [Fact]
        public void TheHubBadgeAndTheDashboardCountInstalledUniversalMapsThatAreNotReinstalls()
        {
            // Every member of the device and its capabilities other than the named ones returns
            // its type's default.
            var device = Answers.Of<IClientDevice>(("UnitId", 12u),
                ("Capabilities", Answers.Of<Dorleren.Omt.Service.Device.ICapabilities>(("SupportsUpdates", true))));
            // A device whose check carries only the universal map response: one update, one reinstall, one map it does not have.
            var result = new UpdateCheckResult(device, null, new Dorleren.Omt.Service.Update.Software.SoftwareUpdateResponse(null, null, null, DateTime.Now),
                null, null, new Dorleren.Omt.Service.Dlc.GetDlcUpdatesResponse(null, null), new GetUpdatesResponse
                {
                    Maps = new[]
                    {
                        new UniversalMap { InstallationState = InstallationState.AwaitingMapInstallation },
                        new UniversalMap { InstallationState = InstallationState.AwaitingMapInstallation, IsReinstall = true },
                        new UniversalMap { InstallationState = InstallationState.NotInstalled }
                    }
                }, null);

            // The checker answers CheckForUpdatesAsync with the result above; the sync service
            // answers only defaults.
            var badge = new DeviceHubItemBadgeViewModel(device, Answers.Of<Dorleren.Omt.Service.Sync.ISyncService>(),
                Answers.Of<IUpdateChecker>(("CheckForUpdatesAsync", Task.FromResult(result))), (INavigationService)new NoWindowNavigation().GetTransparentProxy());
            var dashboardCount = new Dorleren.Omt.Express.Sync.SyncNotificationHelper();
            // The helper stores the result under the device, and GetAvailableUpdates(12) reads it
            // back by the UnitId 12 given above.
            dashboardCount.SetAvailableUpdates(device, result);

            // Of the three maps only the first counts: the second is a reinstall and the third is
            // not installed, so 3 maps give 1.
            Assert.Equal(1, badge.AvailableUpdatesCount);
            Assert.Equal(1, dashboardCount.GetAvailableUpdates(12));
        }

        [Fact]
        public async Task AMusicCategoryChosenWhileTheLastOneIsStillBuildingListsItsOwnItems()
        {
            var device = await AddAttachedDeviceAsync(_container.Resolve<IDeviceRepository>());
            // A large music library on the computer and none on the device.
            var library = new MediaIndex(tracks: Enumerable.Range(0, 200000).Select(i => new Track($"{i}.mp3", 1, DateTime.Now, $"{i}.mp3", TimeSpan.FromMinutes(3), $"Song {i}", "Artist", "Album", "Genre", 1)));
            var operations = Answers.Of<IOperationService>(
                ("StartLocalMediaEnumeration", new StartOperationResponse(default)),
                ("GetLocalMediaEnumerationResponseAsync", Task.FromResult(new MediaOperationResponse(default, library))),
                ("StartMediaVolumeEnumeration", new StartOperationResponse(default)),
                ("GetMediaVolumeEnumerationResponseAsync", Task.FromResult(new MediaOperationResponse(default, new MediaIndex()))));
            _container.Resolve<ActiveItem>().Device = device;
            // Resolved in the device's scope; the TypedParameter puts the operations built above
            // in place of the registered service.
            var tab = _container.BeginDeviceScope(device.Device).Resolve<MyMusicTabViewModel>(new TypedParameter(typeof(IOperationService), operations));
            // The page's load, and the listing that it starts, end first.
            await tab.LoadingTask.Completion;
            // The extra pause lets the listing that the load starts end before the handler is
            // attached, so its own change of FilteredMusicCollection cannot release the semaphore
            // early.
            await Task.Delay(500);
            var listed = new SemaphoreSlim(0);
            tab.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(MyMusicTabViewModel.FilteredMusicCollection))
                {
                    listed.Release();
                }
            };

            // The computer's songs, then at once the device's songs.
            tab.SelectedCategory = MediaCategory.LocalSongs;
            // A 20 ms pause lets the listing of 200,000 local tracks begin before the device
            // category is chosen.
            await Task.Delay(20);
            tab.SelectedCategory = MediaCategory.DeviceSongs;

            // One release is awaited for each category change, up to 60 seconds each; && skips the
            // second wait once the first has timed out.
            Assert.True(await listed.WaitAsync(TimeSpan.FromSeconds(60)) && await listed.WaitAsync(TimeSpan.FromSeconds(60)));
            // The device index is empty, so an empty list shows that the device listing set the
            // collection last, not the slower local one.
            Assert.Empty(tab.FilteredMusicCollection);
        }
    }
}
