using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using NLog;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Media;
using AudioBook = Dorleren.Omt.Service.Media.AudioBook;
using Playlist = Dorleren.Omt.Service.Media.Playlist;
using Podcast = Dorleren.Omt.Service.Media.Podcast;
using Track = Dorleren.Omt.Service.Media.Track;

namespace Dorleren.Omt.Service.Operation.Media
{
    /// <summary>
    /// Reads the computer's own music library for a device's music screen (the device's library is read by
    /// <see cref="EnumerateMediaVolumeOperation"/>) and returns it as one media index: the iTunes library XML when the
    /// request names one, else the audio files and .m3u/.m3u8 playlists under the device's media folders (those the media
    /// service keeps for the device, or the request's default folders). Podcasts and audiobooks are told from tracks by
    /// iTunes' podcast flag and by their genre.
    /// </summary>
    public class EnumerateLocalMediaOperation : OperationBase<MediaOperationResponse>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private static readonly string[] PlaylistExtensions = { ".m3u", ".m3u8" };

        private readonly MediaOperationRequest m_request;
        private readonly IMediaService m_mediaService;

        /// <exception cref="ArgumentNullException">Thrown if any of the required parameters are null</exception>
        public EnumerateLocalMediaOperation(MediaOperationRequest request, IMediaService mediaService, IDeviceService deviceService)
            : base(request, deviceService, OperationType.MediaTransfer)
        {
            m_request = request ?? throw new ArgumentNullException(nameof(request));
            m_mediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));
        }

        protected override async Task<MediaOperationResponse> RunAsync(CancellationToken cancelToken)
        {
            if (!string.IsNullOrEmpty(m_request.ITunesLibraryXmlLocation))
            {
                return new MediaOperationResponse(Token, ReadITunesLibrary(m_request.ITunesLibraryXmlLocation));
            }

            var folders = await m_mediaService.GetMediaDirectoriesAsync(new MediaServiceRequest
            {
                Device = m_request.Device,
                DefaultMediaFolders = m_request.DefaultMediaFolders ?? new List<string>()
            });

            return new MediaOperationResponse(Token, ReadFolders(folders, cancelToken));
        }

        private static MediaIndex ReadFolders(IEnumerable<string> folders, CancellationToken cancelToken)
        {
            var files = folders.Where(Directory.Exists)
                .SelectMany(folder => Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories))
                .Select(Path.GetFullPath)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();

            var tracks = new Dictionary<string, Track>(StringComparer.OrdinalIgnoreCase);
            foreach (var file in files.Where(f => !IsPlaylist(f)))
            {
                cancelToken.ThrowIfCancellationRequested();
                var track = ReadTaggedFile(file);
                if (track != null)
                {
                    tracks[file] = track;
                }
            }

            var playlists = files.Where(IsPlaylist).Select(file => ReadPlaylistFile(file, tracks)).Where(p => p != null);
            return CreateIndex(tracks.Values, playlists);
        }

        private static bool IsPlaylist(string path) => PlaylistExtensions.Contains(Path.GetExtension(path), StringComparer.OrdinalIgnoreCase);

        /// <summary>The file as a track, podcast or audiobook; null when it holds no audio that TagLib reads.</summary>
        private static Track ReadTaggedFile(string path)
        {
            try
            {
                using (var file = TagLib.File.Create(path))
                {
                    if (file.Properties == null || !file.Properties.MediaTypes.HasFlag(TagLib.MediaTypes.Audio))
                    {
                        return null;
                    }

                    // TagLib closes the file once its tags are read, and a closed file's length is 0: the media are told
                    // apart by name and size.
                    file.Mode = TagLib.File.AccessMode.Read;
                    return IsGenre(file.Tag.FirstGenre, "Podcast") ? new Podcast(file)
                        : IsGenre(file.Tag.FirstGenre, "Audiobook") ? new AudioBook(file)
                        : new Track(file);
                }
            }
            catch (Exception e) when (e is TagLib.UnsupportedFormatException || e is TagLib.CorruptFileException || e is IOException)
            {
                Logger.Debug($"Not read as media: {path} ({e.Message})");
                return null;
            }
        }

        private static bool IsGenre(string genre, string name) => genre?.StartsWith(name, StringComparison.OrdinalIgnoreCase) == true;

        /// <summary>The playlist's entries that are among the tracks read (paths relative to the playlist's folder or
        /// absolute); null when none is.</summary>
        private static Playlist ReadPlaylistFile(string path, IReadOnlyDictionary<string, Track> tracks)
        {
            var folder = Path.GetDirectoryName(path);
            var found = File.ReadAllLines(path)
                .Select(line => line.Trim())
                .Where(line => line.Length > 0 && !line.StartsWith("#") && !line.Contains("://"))
                .Select(entry => tracks.TryGetValue(Path.GetFullPath(Path.Combine(folder, entry)), out var track) ? track : null)
                .Where(track => track != null)
                .ToList();
            return found.Any() ? new Playlist(new FileInfo(path), found) : null;
        }

        /// <summary>
        /// The tracks of the iTunes library whose files are on this computer, and its own playlists (not the library
        /// itself nor iTunes' built-in lists) that hold any of them.
        /// </summary>
        private static MediaIndex ReadITunesLibrary(string xmlPath)
        {
            XElement root;
            using (var reader = XmlReader.Create(xmlPath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
            {
                root = XElement.Load(reader);
            }

            var library = Dict(root.Element("dict"));
            var tracks = new Dictionary<long, Track>();
            foreach (var entry in Dict(library["Tracks"]).Values.Select(Dict))
            {
                string Text(string key) => entry.TryGetValue(key, out var value) ? value.Value : null;
                uint Number(string key) => uint.TryParse(Text(key), out var number) ? number : 0;
                bool Flag(string key) => entry.TryGetValue(key, out var value) && value.Name.LocalName == "true";

                var location = Text("Location");
                var path = location == null ? null : new Uri(location).LocalPath;
                if (path == null || !File.Exists(path))
                {
                    continue;
                }

                var info = new FileInfo(path);
                var id = long.Parse(Text("Track ID"));
                var duration = TimeSpan.FromMilliseconds(Number("Total Time"));
                var genre = Text("Genre");
                tracks[id] = Flag("Podcast") || IsGenre(genre, "Podcast")
                    ? new Podcast(info.Name, info.Length, info.LastWriteTime, info.FullName, duration, Text("Name"), Text("Artist"), Text("Album"), genre,
                        Number("Track Number"), info.LastWriteTime, Text("Comments"), (int)id, Flag("Protected"))
                    : IsGenre(genre, "Audiobook")
                        ? new AudioBook(info.Name, info.Length, info.LastWriteTime, info.FullName, duration, Text("Name"), Text("Artist"), Text("Album"), genre,
                            Number("Track Number"), Text("Composer"), Number("Disc Number"), Number("Disc Count"), (int)id, Flag("Protected"))
                        : new Track(info.Name, info.Length, info.LastWriteTime, info.FullName, duration, Text("Name"), Text("Artist"), Text("Album"), genre,
                            Number("Track Number"), (int)id, Flag("Compilation"), Flag("Protected"));
            }

            var playlists = new List<Playlist>();
            foreach (var playlist in library.TryGetValue("Playlists", out var array) ? array.Elements("dict").Select(Dict) : Enumerable.Empty<Dictionary<string, XElement>>())
            {
                if (playlist.ContainsKey("Master") || playlist.ContainsKey("Distinguished Kind") || !playlist.TryGetValue("Playlist Items", out var items))
                {
                    continue;
                }

                var found = items.Elements("dict").Select(Dict)
                    .Select(item => tracks.TryGetValue(long.Parse(item["Track ID"].Value), out var track) ? track : null)
                    .Where(track => track != null)
                    .ToList();
                if (found.Any())
                {
                    playlists.Add(new Playlist(playlist["Name"].Value, found));
                }
            }

            return CreateIndex(tracks.Values, playlists);
        }

        /// <summary>A property list dictionary: each key element with the value element after it.</summary>
        private static Dictionary<string, XElement> Dict(XElement dict) =>
            dict.Elements("key").ToDictionary(key => key.Value, key => key.ElementsAfterSelf().First());

        private static MediaIndex CreateIndex(IEnumerable<Track> tracks, IEnumerable<Playlist> playlists) =>
            new MediaIndex(tracks.OfType<AudioBook>(), tracks.OfType<Podcast>(), tracks.Where(t => !(t is AudioBook) && !(t is Podcast)), playlists);
    }
}
