/*
 * Drives the service container's update, download and media operations end to end against the
 * listed virtual device. Each test attaches the device, optionally holding files of given sizes,
 * and resolves the operation service. It then starts an operation, reads the result back by its
 * token and checks the device's files through the device IO. ListedDeviceAndItsUpdateAsync pairs
 * attaching with fetching the software update offered for that unit, so any test using it fails
 * unless exactly one update is offered. The media tests write real wave files, a playlist and a
 * library XML into a fresh temporary folder and enumerate them as local media.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Media;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Dlc;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Operation.Media;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Tests.DeviceManagement;
using Xunit;

namespace Tests.Service
{
    /// <summary>The operations that the update wizards start through the operation service, on the listed virtual device.</summary>
    public partial class ServiceContainerTests
    {
        /// <summary>
        /// Attaches the listed unit with the given files, then asks the update service for that
        /// device's software updates; Single throws unless exactly one update comes back.
        /// </summary>
        private async Task<(IDetailedDevice Device, ISoftwareUpdate Update)> ListedDeviceAndItsUpdateAsync(params (string Path, long Size)[] files)
        {
            var device = await AttachListedDeviceAsync(files);
            return (device, (await _container.Resolve<IUpdateService>().GetSoftwareUpdatesAsync(new SoftwareUpdateRequest { Device = device })).Updates.Single());
        }

        /// <summary>The size of each firmware file in the device's updates folder.</summary>
        private long[] InstalledFirmware(IDetailedDevice device)
        {
            // Lists the updates folder on the device's internal storage and maps each entry to its
            // size, so a test can compare what was installed against expected sizes; an empty
            // folder gives an empty array.
            var io = _container.Resolve<IDeviceIO>();
            return io.EnumerateInternal(device.MountPoint, Path.Combine("Dorleren", "Updates"), false).Select(f => io.FileSizeInternal(device.MountPoint, f)).ToArray();
        }

        [Fact]
        public async Task AnImportantUpdateThatDoesNotFitAsksToDeleteActivitiesAndOnceAllowedInstallsTheFirmware()
        {
            // An old activity fills the device's 1 GiB but for less than the update needs.
            var activity = Path.Combine("Dorleren", "Activity", "old.fit");
            // (1L << 30) - 20000 is 1,073,741,824 - 20,000 = 1,073,721,824 bytes, leaving only
            // about 20 kB free, less than the 35000-byte firmware image.
            var (device, update) = await ListedDeviceAndItsUpdateAsync((activity, (1L << 30) - 20000));
            var operations = _container.Resolve<IOperationService>();

            // The token returned by the start call is what the result and continue calls below
            // address.
            var token = operations.StartImportantSoftwareUpdate(new UpdateImportantSoftwareRequest { Device = device, Updates = new List<ISoftwareUpdate> { update }, FailOnDisconnectedDevice = true }).Token;
            // This first result call returns while the operation waits on its question, not at its
            // end, which is why its status is ConfirmActivityDelete.
            var asked = await operations.GetImportantSoftwareResultAsync(new OperationRequest { Token = token });
            // Answers the pending question by allowing activities to be deleted, resuming the same
            // operation under the same token.
            operations.ContinueImportantSoftwareUpdate(ContinueUpdateImportantSoftwareRequest.CreateDeleteActivitiesRequest(token));
            // A second result call on the same token yields the final outcome, once the firmware
            // has been written.
            var done = await operations.GetImportantSoftwareResultAsync(new OperationRequest { Token = token });

            Assert.Equal(UpdateSoftwareStatus.ConfirmActivityDelete, asked.UpdateStatus);
            Assert.Equal(UpdateSoftwareStatus.Complete, done.UpdateStatus);
            // Checks both what the answer did (the activity is gone) and what it was for (one
            // firmware file of 35000 bytes, the image without its wrapper).
            Assert.False(_container.Resolve<IDeviceIO>().FileExistsInternal(device.MountPoint, activity));
            Assert.Equal(new[] { 35000L }, InstalledFirmware(device));
        }

        [Fact]
        public async Task TheGartavikUpdateWithNoMapToReinstallInstallsItsSoftware()
        {
            var (device, update) = await ListedDeviceAndItsUpdateAsync();
            var operations = _container.Resolve<IOperationService>();

            // An empty Reinstalls list gives the operation no map content to reinstall, leaving
            // just the software install.
            var token = operations.StartGartavikSoftwareUpdate(new GartavikUpdateSoftwareRequest { Device = device, Updates = new List<ISoftwareUpdate> { update }, Reinstalls = new List<DetailedMapUpdate>() }).Token;

            // The operation manager's task for this token carries a bool outcome, expected true
            // once the install succeeds.
            Assert.True(await _container.Resolve<IOperationManager>().GetTask<bool>(token));
            Assert.Equal(new[] { 35000L }, InstalledFirmware(device));
        }

        [Fact]
        public async Task AGartavikUpdateThatFindsItsDeviceGoneFailsAndEndsItsSoftwareUpdates()
        {
            var (device, update) = await ListedDeviceAndItsUpdateAsync();
            // The virtual device is disconnected and the test waits until the device service drops
            // the unit, so the operation below starts against a device that is already gone.
            await DeviceServiceTests.DisconnectAsync("service");
            await WaitForDetachedDeviceAsync(ListedUnit);

            // The operation as the container builds it, keeping the software updates that it starts.
            var softwareFactory = _container.Resolve<Func<SoftwareOperationRequest, UpdateSoftwareOperation>>();
            var children = new List<UpdateSoftwareOperation>();
            var operation = new GartavikUpdateSoftwareOperation(new GartavikSoftwareOperationRequest(
                    new GartavikUpdateSoftwareRequest { Device = device, Updates = new List<ISoftwareUpdate> { update }, FailOnDisconnectedDevice = true }, new Progress<IOperationStatus>()),
                _container.Resolve<IDeviceService>(), _container.Resolve<IUpdateService>(), _container.Resolve<IDeviceIO>(),
                request => { var child = softwareFactory(request); children.Add(child); return child; }, _container.Resolve<Func<MapActivator.Request, IContentActivator>>());
            // Started directly rather than queued through the operation service, the operation
            // gets its resource-acquired call by hand before StartAsync.
            operation.ResourceAcquired();

            // The missing device comes out of StartAsync as an IOException.
            await Assert.ThrowsAsync<IOException>(() => operation.StartAsync(CancellationToken.None));
            // Single also asserts that exactly one child software update was created before the
            // failure.
            var childCompleted = children.Single().WhenCompleteAsync();
            // Task.WhenAny returns whichever task finishes first; getting the child's completion
            // task back proves it ended within 10 seconds instead of being left running after its
            // parent failed.
            Assert.Same(childCompleted, await Task.WhenAny(childCompleted, Task.Delay(10000)));
        }

        [Fact]
        public async Task ABackgroundDownloadFromHostsThatNameNoBackgroundHostFailsInsteadOfRetryingWithoutEnd()
        {
            var (_, update) = await ListedDeviceAndItsUpdateAsync();
            var downloads = _container.Resolve<Dorleren.Omt.Service.Download.IDownloadService>();
            // Low priority is set before the request, so the download below runs as a background
            // download.
            downloads.SetDownloadPriority(Dorleren.Omt.Service.Download.DownloadPriority.Low);
            // Keeps the update's first foreground host and passes null for the other two host
            // arguments, so no background host is named.
            var hosts = new Dorleren.Omt.Service.Download.DownloadHosts(update.Downloadable.DownloadHosts.ForegroundHosts[0], null, null);
            // Copies the update's downloadable field by field, changing only its hosts and passing
            // null as the third argument.
            var file = new Dorleren.Omt.Service.Download.Downloadable(update.Downloadable.AssociatedUpdateKey, update.Downloadable.DeliverablePathAndQuery, null, hosts,
                update.Downloadable.DeliverableMd5, update.Downloadable.Size);

            var download = downloads.DownloadAsync(new Dorleren.Omt.Service.Download.DownloadRequest("background", file));

            // Racing the download against a 10-second delay bounds the test: the download task has
            // to finish on its own rather than keep retrying.
            Assert.Same(download, await Task.WhenAny(download, Task.Delay(10000)));
            // Finishing is not enough; the task must end faulted, with any exception type.
            await Assert.ThrowsAnyAsync<System.Exception>(() => download);
        }

        /// <summary>A short silent PCM wave file with the given tags.</summary>
        private static string WriteWave(string folder, string name, string title, string genre)
        {
            var path = Path.Combine(folder, name);
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                // A 44-byte RIFF/WAVE header follows; the RIFF size is the 36 header bytes after
                // that field plus the 8000 data bytes, 8036 in all.
                writer.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + 8000);
                writer.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
                // A 16-byte fmt chunk: format 1 (PCM), 1 channel, 8000 samples per second.
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(8000);
                // Byte rate is sample rate × channels × bytes per sample = 8000 × 1 × 1 = 8000,
                // with a block align of 1 and 8 bits per sample.
                writer.Write(8000);
                writer.Write((short)1);
                writer.Write((short)8);
                writer.Write(System.Text.Encoding.ASCII.GetBytes("data"));
                // The data chunk holds 8000 bytes, one second at that byte rate.
                writer.Write(8000);
                writer.Write(new byte[8000]);
            }

            // TagLib reopens the finished file to add the title and genre; the enumeration test
            // reads the title as the item's name and uses the Podcast genre to make its second
            // file a podcast.
            using (var file = TagLib.File.Create(path))
            {
                file.Tag.Title = title;
                file.Tag.Genres = new[] { genre };
                file.Save();
            }

            // The full path is returned so a caller can compare the file's size.
            return path;
        }

        [Fact]
        public async Task TheComputersMusicFoldersAreReadAsTracksPodcastsAndTheirPlaylists()
        {
            var device = await AttachListedDeviceAsync();
            // A fresh folder under the temp path, named with a GUID, keeps each run's media apart.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "music-" + System.Guid.NewGuid().ToString("N"))).FullName;
            var song = WriteWave(folder, "song.wav", "A Song", "Rock");
            // The second file sits in a subfolder and is tagged Podcast, so it checks both that
            // subfolders are searched and that the genre picks the category.
            WriteWave(Directory.CreateDirectory(Path.Combine(folder, "shows")).FullName, "show.wav", "A Show", "Podcast");
            // The playlist names one existing and one missing file; only the existing one is
            // expected as a playlist entry.
            File.WriteAllLines(Path.Combine(folder, "mix.m3u"), new[] { "#EXTM3U", "song.wav", "gone.wav" });
            // A non-audio file that the enumeration has to skip.
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "not music");
            var operations = _container.Resolve<IOperationService>();

            // Only the default media folder is given, with no library XML.
            var token = operations.StartLocalMediaEnumeration(new MediaUpdateRequest { Device = device, Media = new MediaIndex(), DefaultMediaFolders = new List<string> { folder } }).Token;
            var media = (await operations.GetLocalMediaEnumerationResponseAsync(new OperationRequest { Token = token })).SuccessfulMedia;

            var track = Assert.Single(media.Tracks);
            Assert.Equal("A Song", track.Name);
            // Compared against the file's size after tagging, since TagLib rewrote the file.
            Assert.Equal(new FileInfo(song).Length, track.FileSize);
            Assert.Equal("A Show", Assert.Single(media.Podcasts).Name);
            Assert.Empty(media.AudioBooks);
            // The playlist takes its file name without the extension, and its single entry is the
            // same object as the track.
            Assert.Equal("mix", Assert.Single(media.Playlists).Title);
            Assert.Same(track, Assert.Single(media.Playlists[0].Tracks));
        }

        [Fact]
        public async Task AnITunesLibraryGivesItsTracksOnThisComputerAndItsOwnPlaylists()
        {
            var device = await AttachListedDeviceAsync();
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "itunes-" + System.Guid.NewGuid().ToString("N"))).FullName;
            var song = WriteWave(folder, "song.wav", "Tagged", "Rock");
            // Builds one track entry of the library's property list; both tracks share the name
            // Listed, the Audiobooks genre and a 500 ms total time, differing only in ID and
            // location.
            string Track(int id, string location) => $"<key>{id}</key><dict><key>Track ID</key><integer>{id}</integer><key>Name</key><string>Listed</string>" +
                $"<key>Genre</key><string>Audiobooks</string><key>Total Time</key><integer>500</integer><key>Location</key><string>{location}</string></dict>";
            // Builds a playlist holding tracks 1 and 2; flag is spliced in as extra keys, such as
            // the master marker.
            string List(string name, string flag) => $"<dict><key>Name</key><string>{name}</string>{flag}<key>Playlist Items</key><array>" +
                "<dict><key>Track ID</key><integer>1</integer></dict><dict><key>Track ID</key><integer>2</integer></dict></array></dict>";
            var xml = Path.Combine(folder, "library.xml");
            // Track 1 points at the tagged wave file by file URI and track 2 at a file that does
            // not exist; the Library playlist is marked master and Bedtime is not.
            File.WriteAllText(xml, "<?xml version=\"1.0\"?><!DOCTYPE plist PUBLIC \"-//Apple Computer//DTD PLIST 1.0//EN\" \"http://www.apple.com/DTDs/PropertyList-1.0.dtd\">" +
                "<plist version=\"1.0\"><dict><key>Tracks</key><dict>" + Track(1, new System.Uri(song).AbsoluteUri) + Track(2, new System.Uri(Path.Combine(folder, "gone.wav")).AbsoluteUri) +
                "</dict><key>Playlists</key><array>" + List("Library", "<key>Master</key><true/>") + List("Bedtime", "") + "</array></dict></plist>");
            var operations = _container.Resolve<IOperationService>();

            // Only the library XML location is given, with no default media folders.
            var token = operations.StartLocalMediaEnumeration(new MediaUpdateRequest { Device = device, Media = new MediaIndex(), ITunesLibraryXmlLocation = xml }).Token;
            var media = (await operations.GetLocalMediaEnumerationResponseAsync(new OperationRequest { Token = token })).SuccessfulMedia;

            var book = Assert.Single(media.AudioBooks);
            // The title comes from the library (Listed), not the file's own tag (Tagged), and
            // Duration from Total Time, 500 ms; a single book means track 2's missing file was
            // dropped.
            Assert.Equal(("Listed", 1, 500.0), (book.Title, book.ITunesTrackId, book.Duration.TotalMilliseconds));
            // With the Audiobooks genre the file is listed as a book, not as an ordinary track.
            Assert.Empty(media.Tracks);
            // The master playlist is left out, and the remaining one appears lowercased as
            // bedtime.
            Assert.Equal(new[] { "bedtime" }, media.Playlists.Select(p => p.Title));
        }
    }
}
