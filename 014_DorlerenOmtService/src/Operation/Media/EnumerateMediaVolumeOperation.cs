/*
 * Reads the music library already on a device and returns it as a media index. RunAsync waits for
 * the operation's resource, then requires the device to be connected and music-capable, and only
 * then calls EnumerateDeviceAsync. That method queries the device's music manager for tracks,
 * audiobooks and podcasts, in that order, and keys each set by path. It then reads the playlists
 * and rebuilds each one from those maps. The result is returned in a successful
 * MediaOperationResponse, with no failed media passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DeviceManagement.Mtp.Music;
using NLog;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Util;
using Playlist = Dorleren.Omt.Service.Media.Playlist;
using Track = Dorleren.Omt.Service.Media.Track;

namespace Dorleren.Omt.Service.Operation.Media
{
    public class EnumerateMediaVolumeOperation : OperationBase<MediaOperationResponse>
    {

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();


        private readonly IDetailedDevice m_device;
        private readonly Service.Media.MediaIndex m_mediaIndex;
        private readonly IDeviceIO m_io;

        private readonly IProgress<IOperationStatus> m_progress;
        private readonly OperationStatus m_status;
        private readonly string m_logKey;


        /// <exception cref="ArgumentNullException">Thrown if any of the required parameters are null</exception>
        public EnumerateMediaVolumeOperation(MediaOperationRequest request, IDeviceIO io,
            IDeviceService deviceService) :
            base(request, deviceService, OperationType.MediaTransfer)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            m_device = request.Device;
            m_mediaIndex = request.Media;
            m_progress = request.Progress;

            m_io = io ?? throw new ArgumentNullException(nameof(io));

            // The log key joins the class name and the unit ID; for unit 42 it is
            // EnumerateMediaVolumeOperation_42.
            m_logKey = $"{nameof(EnumerateMediaVolumeOperation)}_{m_device.UnitID}";
            m_status = new OperationStatus(Token, OperationType.MediaTransfer, "Enumerate Media Volume", m_logKey);
            m_status.PreparationComplete = true;
        }


        protected override async Task<MediaOperationResponse> RunAsync(CancellationToken cancelToken)
        {
            // Nothing below runs until WhenAcquiredAsync completes; unlike the transfer operation,
            // no WaitingForResource phase is reported while waiting.
            await WhenAcquiredAsync();

            // A null result from GetDeviceAsync counts as not connected and fails the run with
            // IOException before any device query.
            if (await GetDeviceAsync(cancelToken) == null)
            {
                throw new IOException("Device is not connected");
            }

            if (!m_device.XmlDevice.SupportsMusic())
            {
                throw new IOException("Device is not music capable");
            }

            var enumerateResult = await EnumerateDeviceAsync();
            
            return new MediaOperationResponse(Token, enumerateResult);
        }


        private async Task<Service.Media.MediaIndex> EnumerateDeviceAsync()
        {
            var deviceManager = m_device.MountPoint.GetMusicDeviceManager();
            var playlists = new List<Playlist>();

            var tracksResult = await deviceManager.GetTracksAsync();
            // ToDictionary throws ArgumentException if the device reports two tracks with the same
            // path, which fails the whole enumeration; the same holds for audiobooks and podcasts
            // below.
            var tracks = tracksResult.ToDictionary(i => i.Path, i => new Track(i));

            var audioBooksResult = await deviceManager.GetAudiobooksAsync();
            var audioBooks = audioBooksResult.ToDictionary(i => i.Path, i => new Service.Media.AudioBook(i));

            var podcastsResult = await deviceManager.GetPodcastsAsync();
            var podcasts = podcastsResult.ToDictionary(i => i.Path, i => new Service.Media.Podcast(i));

            var playlistsResult = await deviceManager.GetPlaylistsAsync();
            
            foreach (var iPlaylist in playlistsResult)
            {
                var playlistTracks = new List<Track>();
                
                // Each playlist path is looked up as a track first, then as an audiobook, then as
                // a podcast, and the first match wins. A path found in none of the maps is
                // dropped, so a playlist listing five paths, one of them unknown, ends up with
                // four entries.
                foreach (var trackPath in iPlaylist.TrackPaths)
                {
                    if (tracks.TryGetValue(trackPath, out var track))
                    {
                        playlistTracks.Add(track);
                        continue;
                    }

                    if (audioBooks.TryGetValue(trackPath, out var audioBook))
                    {
                        playlistTracks.Add(audioBook);
                        continue;
                    }

                    if (podcasts.TryGetValue(trackPath, out var podcast))
                    {
                        playlistTracks.Add(podcast);
                    }
                }

                playlists.Add(new Playlist(iPlaylist, playlistTracks));
            }


            // The playlists hold the same Track objects as the flat collections, so a playlist
            // entry and its library entry are one instance.
            return new Service.Media.MediaIndex(audioBooks.Values, podcasts.Values, tracks.Values, playlists);
        }
    }
}
