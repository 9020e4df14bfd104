/*
 * Turns MTP tracks and playlists into read-only records for the device IO layer. Each public
 * constructor first runs the private one, which fills the file fields and the node id, and then
 * adds either the track tags or the playlist's member ids. Missing values become defaults: no size
 * or track number gives 0, and no duration gives TimeSpan.Zero. A track keeps an empty TrackIds
 * array. MediaItemMetadata holds only the album art bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.IO;

namespace Dorleren.Omt.Device.PortableDeviceLib
{
    /// <summary>
    /// A track or playlist on an MTP device as the device IO layer reports it.
    /// </summary>
    internal class DeviceMediaItem : IDeviceMediaItem
    {
        /// <summary>
        /// A null TrackName falls back to the file's name in the private constructor.
        /// </summary>
        public DeviceMediaItem(MtpTrack track)
            : this(track, track.TrackName)
        {
            Artist = track.Artist;
            Album = track.Album;
            Genre = track.Genre;
            Duration = track.Duration ?? TimeSpan.Zero;
            TrackNumber = track.TrackNum ?? 0;
        }

        public DeviceMediaItem(MtpPlaylist playlist, IEnumerable<IDeviceMediaItem> items)
            : this(playlist, playlist.Title)
        {
            IsPlaylist = true;
            // ToArray reads items once, here, so later changes to that sequence do not reach
            // TrackIds.
            TrackIds = items.Select(i => i.NodeId).ToArray();
        }

        private DeviceMediaItem(MtpFile file, string title)
        {
            Name = title ?? file.Name;
            FilePath = file.Path;
            Filename = file.Name;
            FileSize = (long)(file.Size ?? 0);
            NodeId = MtpUtil.ToIntegerId(file.Id);
        }

        public string Name { get; }

        public string Artist { get; }

        public string Album { get; }

        public string Genre { get; }

        public TimeSpan Duration { get; }

        public int TrackNumber { get; }

        public string FilePath { get; }

        public string Filename { get; }

        public bool IsPlaylist { get; }

        public long FileSize { get; }

        public uint NodeId { get; }

        public uint[] TrackIds { get; } = new uint[0];
    }

    /// <summary>
    /// The album art of a media item.
    /// </summary>
    internal class MediaItemMetadata : IMediaItemMetadata
    {
        public MediaItemMetadata(byte[] albumArt)
        {
            AlbumArt = albumArt;
        }

        public byte[] AlbumArt { get; }
    }
}
