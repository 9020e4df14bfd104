/*
 * Keeps a per-device LiteDB cache of the music items on an MTP device, and answers the query
 * methods from that cache instead of the device. The constructor opens the database and starts
 * Initialize without awaiting it, and every cache query awaits that task first. Initialize runs in
 * this order. It downloads the device's own object database into a temporary file. It rebuilds
 * folder paths from parent handles and classifies files as podcasts, audiobooks, tracks or
 * playlists by format and path prefix. It reconciles the result with the cached records, then
 * reads device properties for items whose Size is null. Device access goes through MtpSemaphore,
 * and writes add records to the cache through the OpenWriteAsync callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DeviceManagement.Mtp;
using DeviceManagement.Mtp.Music;
using DeviceManagement.WinMtp.ComWrappers;
using DeviceManagement.WinMtp.Util;
using DeviceXmlUtil;
using LiteDB;
using Microsoft.Extensions.Logging;

namespace DeviceManagement.WinMtp.Music
{
    internal sealed class MusicDeviceManager : MtpDeviceManager, IMusicDeviceManager
    {
        private static readonly ILogger _logger = Log.CreateLogger<MusicDeviceManager>();

        /// <summary>
        /// Built as "FullName, AssemblyName" so that it equals the _type value stored with each
        /// derived document in the shared MediaItem collection, which the Get*Async queries filter
        /// on.
        /// </summary>
        private static readonly string TrackTypeKey = $"{typeof(Track).FullName}, {typeof(Track).Assembly.GetName().Name}";
        private static readonly string PodcastTypeKey = $"{typeof(Podcast).FullName}, {typeof(Podcast).Assembly.GetName().Name}";
        private static readonly string AudiobookTypeKey = $"{typeof(Audiobook).FullName}, {typeof(Audiobook).Assembly.GetName().Name}";
        private static readonly string PlaylistTypeKey = $"{typeof(Playlist).FullName}, {typeof(Playlist).Assembly.GetName().Name}";

        private readonly LiteDatabase _localDb;
        /// <summary>
        /// Holds the task started by the constructor, so callers who await it see any exception
        /// Initialize raised.
        /// </summary>
        private readonly Task _initialization;

        public MusicDeviceManager(PortableDevice portableDevice, WinDevice winDevice, XmlDevice xmlDevice, uint gdxmlFileHandle) : base(portableDevice, winDevice, xmlDevice, gdxmlFileHandle)
        {
            string applicationName = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
            string localAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // One cache file per application name and device ID, under the local application data
            // folder.
            string dbPath = Path.Combine(localAppDataFolder, "Dorleren", applicationName, xmlDevice.Id.ToString(), "mediacache.db");
            Directory.CreateDirectory(Path.GetDirectoryName(dbPath));
            _localDb = OpenLiteDatabase(dbPath);
            // Not awaited here, so Initialize runs until its first incomplete await and then
            // continues in the background.
            _initialization = Initialize();
        }

        public override void Dispose()
        {
            // A failure while disposing the database is only logged, so that base.Dispose still
            // runs.
            try
            {
                _localDb.Dispose();
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Exception from LiteDatabase.Dispose()");
            }
            base.Dispose();
        }

        public async Task<IEnumerable<IPlaylist>> GetPlaylistsAsync()
        {
            await _initialization;
            // GetCollection<MediaItem>() with no name uses the type name, so "MediaItem" here is
            // the same collection that Initialize and WriteMediaItemAsync fill.
            return _localDb.GetCollection<Playlist>("MediaItem").Find(Query.EQ("_type", PlaylistTypeKey));
        }

        public async Task<IEnumerable<ITrack>> GetTracksAsync()
        {
            await _initialization;
            return _localDb.GetCollection<Track>("MediaItem").Find(Query.EQ("_type", TrackTypeKey));
        }

        public async Task<IEnumerable<IPodcast>> GetPodcastsAsync()
        {
            await _initialization;
            return _localDb.GetCollection<Podcast>("MediaItem").Find(Query.EQ("_type", PodcastTypeKey));
        }

        public async Task<IEnumerable<IAudiobook>> GetAudiobooksAsync()
        {
            await _initialization;
            return _localDb.GetCollection<Audiobook>("MediaItem").Find(Query.EQ("_type", AudiobookTypeKey));
        }

        public async Task<string[]> GetSupportedAudioFormats()
        {
            // Reads the device directly, without waiting for the cache to initialize, and returns
            // file extensions rather than format codes.
            await MtpSemaphore.WaitAsync();
            try
            {
                using var capabilities = PortableDevice.Capabilities();
                return capabilities.GetSupportedFormatExtensions(PortableDeviceGuids.WPD_CONTENT_TYPE_AUDIO).ToArray();
            }
            finally
            {
                MtpSemaphore.Release();
            }
        }

        public async Task<string[]> GetSupportedPlaylistFormats()
        {
            await MtpSemaphore.WaitAsync();
            try
            {
                using var capabilities = PortableDevice.Capabilities();
                return capabilities.GetSupportedFormatExtensions(PortableDeviceGuids.WPD_CONTENT_TYPE_PLAYLIST).ToArray();
            }
            finally
            {
                MtpSemaphore.Release();
            }
        }

        public async Task<byte[]> GetAlbumArtAsync(ITrack track)
        {
            await MtpSemaphore.WaitAsync();
            // Any failure returns null, including a source that is not a Track (where the cast
            // throws) or an object with no thumbnail.
            try
            {
                using var resources = PortableDevice.Content.Transfer();
                using Stream stream = resources.OpenReadThumbnail(((Track)track).Handle);
                using var memStream = new MemoryStream();
                await stream.CopyToAsync(memStream);
                return memStream.ToArray();
            }
            catch
            {
                return null;
            }
            finally
            {
                MtpSemaphore.Release();
            }
        }

        /// <summary>
        /// Adds the written item to the cache from inside the OpenWriteAsync callback, which
        /// supplies the device file and folder. The data is copied only after OpenWriteAsync
        /// returns.
        /// </summary>
        public async Task WriteMediaItemAsync(IMediaItem source, string localPath, string devicePath)
        {
            // The normalized path is also what the playlist lookup below compares against, once
            // lowercased.
            devicePath = GetNormalizedPath(devicePath);

            using var inStream = File.OpenRead(localPath);
            using Stream outStream = await OpenWriteAsync(devicePath, (ulong)inStream.Length, StorageLocation.Media, (file, folder) =>
            {
                ILiteCollection<MediaItem> collection = _localDb.GetCollection<MediaItem>();

                switch (source)
                {
                    // Podcast and audiobook come before the track case, so a source that matches
                    // more than one interface is stored as the first matching type.
                    case IPodcast podcast:
                        collection.Upsert(new Podcast(podcast, file, folder));
                        break;

                    case IAudiobook audiobook:
                        collection.Upsert(new Audiobook(audiobook, file, folder));
                        break;

                    case ITrack track:
                        collection.Upsert(new Track(track, file, folder));
                        break;

                    case IPlaylist playlist:
                        // Each line of the local playlist file is taken as a device path,
                        // normalized and lowercased to match a track _id. Lines with no matching
                        // cached track are dropped from the playlist.
                        BsonValue[] includeIds = File.ReadAllLines(localPath).Select(i => new BsonValue(GetNormalizedPath(i).ToLowerInvariant())).ToArray();
                        IEnumerable<Track> tracks = _localDb.GetCollection<Track>("MediaItem").Find(Query.In("_id", includeIds));
                        collection.Upsert(new Playlist(playlist, tracks, file, folder));
                        break;

                    // Other item kinds are written to the device but get no cache record.
                    default:
                        break;
                }
            });
            await inStream.CopyToAsync(outStream);
        }

        public async Task DeleteMediaItemAsync(IMediaItem item)
        {
            await _initialization;
            await MtpSemaphore.WaitAsync();
            try
            {
                // The device object is deleted first. If that throws, the cache record is kept.
                Delete(item.Path, StorageLocation.Media);
                _localDb.GetCollection<MediaItem>().Delete(item.Path);
            }
            finally
            {
                MtpSemaphore.Release();
            }
        }

        public async Task<ulong> GetMediaSizeAsync()
        {
            await _initialization;
            ulong bytes = 0;
            foreach (MediaItem item in _localDb.GetCollection<MediaItem>().FindAll())
            {
                // Items whose metadata has not been read yet have a null Size and count as zero.
                bytes += item.Size.GetValueOrDefault();
            }
            return bytes;
        }

        public async Task<bool> GetMediaItemExistsAsync(string devicePath)
        {
            await _initialization;
            // Lowercased because ids are looked up in lowercase. For example, "Music\Song.MP3" is
            // checked as "music\song.mp3".
            devicePath = GetNormalizedPath(devicePath).ToLowerInvariant();
            return _localDb.GetCollection<MediaItem>().Exists(Query.EQ("_id", devicePath));
        }

        private async Task Initialize()
        {
            // With no media root folder, the cache is left as it is and no metadata is read.
            if (!RootFolders.TryGetValue(StorageLocation.Media, out MtpFolder mediaFolder))
            {
                return;
            }

            HashSet<MediaItem> cacheObjects = await GetDeviceCacheAsync(mediaFolder.StorageId);
            ILiteCollection<MediaItem> collection = _localDb.GetCollection<MediaItem>();
            // Handle is indexed for the playlist reference lookup, and _type for the per-kind
            // queries.
            collection.EnsureIndex(i => i.Handle);
            collection.EnsureIndex("_type");
            // A null set means the device returned no object database, so reconciliation is
            // skipped, but pending metadata is still filled in below.
            if (cacheObjects != null)
            {
                // Keyed by Path, so each device object is matched to its cached record by path.
                var dbObjects = collection.FindAll().ToDictionary(i => i.Path, i => i);
                foreach (MediaItem cacheObject in cacheObjects)
                {
                    if (dbObjects.TryGetValue(cacheObject.Path, out MediaItem dbObject))
                    {
                        // Clearing Size on a known playlist queues it for
                        // PopulateMediaItemMetadata, which re-reads its track references against
                        // the refreshed handles.
                        if (cacheObject is Playlist)
                        {
                            dbObject.Size = null;
                        }
                        dbObject.Handle = cacheObject.Handle;
                        dbObject.ParentHandle = cacheObject.ParentHandle;
                        // Removing matched entries leaves only the records whose path is no longer
                        // on the device.
                        dbObjects.Remove(dbObject.Path);
                        collection.Update(dbObject);
                    }
                    else
                    {
                        collection.Insert(cacheObject);
                    }
                }
                // For example, if the cache holds A, B and C and the device reports A and D, then
                // A is updated, D is inserted and B and C are deleted.
                foreach (string path in dbObjects.Keys)
                {
                    collection.Delete(path);
                }
            }

            await PopulateMediaItemMetadata(collection);
        }

        private async Task<HashSet<MediaItem>> GetDeviceCacheAsync(uint mediaStorageId)
        {
            var cacheObjects = new HashSet<MediaItem>();
            // A null filename means there is no object database, so the caller skips
            // reconciliation.
            string filename = await GetMtbObjectDatabaseAsync();
            if (filename == null)
            {
                return null;
            }
            (ImmutableHashSet<ObjectFormat> audioFormats, ImmutableHashSet<ObjectFormat> playlistFormats) = await GetSupportedObjectFormats();

            using var context = new MtpDeviceCacheDbContext(filename);

            // Only folders on the media storage are used to build paths.
            ImmutableHashSet<MtpDeviceCacheObject> mediaFolderCacheObjects = context.MtpObjects
                .Where(i => i.Format == ObjectFormat.Folder && i.StorageId == mediaStorageId)
                .ToImmutableHashSet();

            // Handle 0 stands for the storage root, so top-level folders resolve to just their own
            // name.
            var parentPaths = new Dictionary<uint, string>
            {
                [0] = string.Empty
            };

            // Groups are processed in ascending ParentHandle order; a parent's path that is not
            // set yet is resolved from its own parents first, so handle order does not matter.
            foreach (var handleObjects in mediaFolderCacheObjects.GroupBy(i => i.ParentHandle).OrderBy(i => i.Key))
            {
                foreach (MtpDeviceCacheObject cacheObject in handleObjects)
                {
                    // For example, Music (handle 5, parent 0) maps to "Music", and Podcasts
                    // (handle 9, parent 5) maps to "Music\Podcasts".
                    parentPaths[cacheObject.Handle] = Path.Combine(GetFolderPath(handleObjects.Key, parentPaths, mediaFolderCacheObjects), cacheObject.Name);
                }
            }
            // Any of these is null when the device description has no such data type, and then
            // that kind of item is never matched.
            string podcastsPath = GetDataTypePath("MEDIA_PODCAST");
            string audiobooksPath = GetDataTypePath("MEDIA_AUDIOBOOK");
            string tracksPath = GetDataTypePath("MEDIA_TRACK");
            string playlistsPath = GetDataTypePath("MEDIA_PLAYLIST");

            foreach (MtpDeviceCacheObject cacheObject in context.MtpObjects.Where(i => i.Format != ObjectFormat.Folder && i.StorageId == mediaStorageId))
            {
                string cacheObjectPath = Path.Combine(parentPaths[cacheObject.ParentHandle], cacheObject.Name);
                // An audio file is tested against the podcast, audiobook and track prefixes in
                // that order, so the first matching prefix decides its type. An audio file under
                // none of them is not cached.
                if (audioFormats.Contains(cacheObject.Format))
                {
                    if (podcastsPath != null && cacheObjectPath.StartsWith(podcastsPath, StringComparison.OrdinalIgnoreCase))
                    {
                        cacheObjects.Add(new Podcast(cacheObject, cacheObjectPath));
                    }
                    else if (audiobooksPath != null && cacheObjectPath.StartsWith(audiobooksPath, StringComparison.OrdinalIgnoreCase))
                    {
                        cacheObjects.Add(new Audiobook(cacheObject, cacheObjectPath));
                    }
                    else if (tracksPath != null && cacheObjectPath.StartsWith(tracksPath, StringComparison.OrdinalIgnoreCase))
                    {
                        cacheObjects.Add(new Track(cacheObject, cacheObjectPath));
                    }
                }
                else if (playlistFormats.Contains(cacheObject.Format))
                {
                    // Playlist files are cached only when they lie under the playlist prefix.
                    if (playlistsPath != null && cacheObjectPath.StartsWith(playlistsPath, StringComparison.OrdinalIgnoreCase))
                    {
                        cacheObjects.Add(new Playlist(cacheObject, cacheObjectPath));
                    }
                }
            }

            return cacheObjects;
        }

        /// <summary>
        /// Resolves a folder's path on demand by walking up through its parents and storing every
        /// path it builds. Every ancestor handle other than 0 must be among folders, or First
        /// throws.
        /// </summary>
        private static string GetFolderPath(uint handle, Dictionary<uint, string> parentPaths, ImmutableHashSet<MtpDeviceCacheObject> folders)
        {
            if (!parentPaths.TryGetValue(handle, out string path))
            {
                MtpDeviceCacheObject folder = folders.First(i => i.Handle == handle);
                path = Path.Combine(GetFolderPath(folder.ParentHandle, parentPaths, folders), folder.Name);
                parentPaths[handle] = path;
            }
            return path;
        }

        /// <summary>
        /// Reads device properties for every cached item whose Size is null, and holds MtpSemaphore
        /// for the whole pass.
        /// </summary>
        private async Task PopulateMediaItemMetadata(ILiteCollection<MediaItem> collection)
        {
            try
            {
                await MtpSemaphore.WaitAsync();

                TimeSpan duration = TimeSpan.FromSeconds(5);
                var stopwatch = Stopwatch.StartNew();
                foreach (MediaItem item in collection.Find(i => i.Size == null))
                {
                    try
                    {
                        if (stopwatch.Elapsed > duration)
                        {
                            // After five seconds of continuous work, DeferAsync is awaited and the
                            // timer restarted, so it is awaited at most once per five seconds of
                            // reading.
                            await MtpSemaphore.DeferAsync();
                            stopwatch.Restart();
                        }

                        // An item that matches neither case is written back unchanged, so its Size
                        // stays null and it is read again on the next pass.
                        switch (item)
                        {
                            case Track track:
                                using (PortableDeviceValues values = PortableDevice.Properties.GetValues(item.Handle, PortableDeviceProperties.TrackPropKeys))
                                {
                                    item.Size = values.GetObjectSize();
                                    item.Title = values.GetName();
                                    item.Duration = values.GetDuration();
                                    track.Album = values.GetAlbum();
                                    track.TrackNumber = values.GetTrackNumber();
                                    track.Artist = values.GetArtist();
                                    track.Genre = values.GetGenre();
                                }
                                break;

                            case Playlist playlist:
                                using (PortableDeviceValues values = PortableDevice.Properties.GetValues(item.Handle, PortableDeviceProperties.PlaylistPropKeys))
                                {
                                    item.Size = values.GetObjectSize();
                                    item.Title = values.GetName();
                                    item.Duration = values.GetDuration();
                                    BsonValue[] referenceHandles;
                                    // WPD_OBJECT_REFERENCES lists the playlist entries as object
                                    // ID strings, and each one is turned into a numeric handle.
                                    using (PortableDevicePropVariantCollection references = values.GetIPortableDevicePropVariantCollectionValue(PropertyKey.WPD_OBJECT_REFERENCES))
                                    {
                                        referenceHandles = new BsonValue[references.GetCount()];
                                        for (uint index = 0; index < referenceHandles.Length; index++)
                                        {
                                            uint handle = MtpNode.GetIntegerId(references.Get<string>(index));
                                            // The cast to long makes an Int64 BsonValue, which
                                            // holds any uint handle, including those above
                                            // int.MaxValue.
                                            referenceHandles[index] = new BsonValue((long)handle);
                                        }
                                    }
                                    // Handles that match no cached track are left out, so
                                    // TrackPaths can be shorter than the device's reference list.
                                    playlist.TrackPaths = _localDb.GetCollection<Track>("MediaItem").Find(Query.In("Handle", referenceHandles)).Select(i => i.Path).ToArray();
                                }
                                break;
                        }

                        // Setting Size takes the item out of the Size == null set, so it is not
                        // read again on the next pass.
                        collection.Update(item);
                    }
                    catch
                    {
                        // An item whose properties cannot be read is removed from the cache rather
                        // than retried.
                        collection.Delete(item.Path);
                    }
                }
            }
            finally
            {
                MtpSemaphore.Release();
            }
        }

        private async Task<string> GetMtbObjectDatabaseAsync()
        {
            await MtpSemaphore.WaitAsync();
            try
            {
                // The random name with a .db3 extension gives a new temporary file for each
                // download.
                string filename = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                filename = Path.ChangeExtension(filename, "db3");

                // A null or empty reply means the device supplied no object database.
                byte[] result = PortableDevice.ExecuteWithDataPhase(OpCode.GetMtpObjectDb);
                if (result == null || result.Length == 0)
                {
                    return null;
                }
                // The first four bytes of the reply give the object ID of the database file on the
                // device.
                uint fileId = BitConverter.ToUInt32(result, 0);
                using (PortableDeviceResources resources = PortableDevice.Content.Transfer())
                using (Stream inStream = resources.OpenRead(fileId))
                using (var outStream = File.OpenWrite(filename))
                {
                    await inStream.CopyToAsync(outStream);
                }
                // The database object is removed from the device once it has been copied.
                PortableDevice.Content.Delete(fileId);
                return filename;
            }
            finally
            {
                MtpSemaphore.Release();
            }
        }

        /// <summary>
        /// Returns the object formats the device accepts for audio and for playlists, which
        /// GetDeviceCacheAsync uses to sort files.
        /// </summary>
        private async Task<(ImmutableHashSet<ObjectFormat> audioFormats, ImmutableHashSet<ObjectFormat> playlistFormats)> GetSupportedObjectFormats()
        {
            await MtpSemaphore.WaitAsync();
            try
            {
                using var capabilities = PortableDevice.Capabilities();
                IEnumerable<ObjectFormat> audioFormats = capabilities.GetSupportedFormats(PortableDeviceGuids.WPD_CONTENT_TYPE_AUDIO);
                IEnumerable<ObjectFormat> playlistFormats = capabilities.GetSupportedFormats(PortableDeviceGuids.WPD_CONTENT_TYPE_PLAYLIST);
                return (audioFormats.ToImmutableHashSet(), playlistFormats.ToImmutableHashSet());
            }
            finally
            {
                MtpSemaphore.Release();
            }
        }

        private string GetDataTypePath(string dataTypeName)
        {
            if (XmlDevice.MassStorageMode.DataTypes.TryGetValue(dataTypeName, out DataType type))
            {
                // Uses the first file location of the data type, with '/' turned into the platform
                // separator so the prefix test matches paths built by Path.Combine. Returns null
                // when the type has no files.
                return type.Files.FirstOrDefault()?.Location.Path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            }
            return null;
        }

        /// <summary>
        /// If the file cannot be opened, it is deleted and opened once more. This loses only cached
        /// data, which Initialize fills again from the device.
        /// </summary>
        private static LiteDatabase OpenLiteDatabase(string path)
        {
            try
            {
                return new LiteDatabase(path);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, $"Failed to open LiteDatabase at {path}");
            }
            try
            {
                File.Delete(path);
                return new LiteDatabase(path);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Failed to open LiteDatabase at {path}");
                // Rethrown, so the constructor fails when even a new file cannot be opened.
                throw;
            }
        }
    }
}
