using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceManagement.Mtp.Music;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Path = System.IO.Path;

namespace Dorleren.Omt.Service.Media
{
    /// <summary>
    /// An object encapsulating meta-data for audio playlists.
    /// </summary>
    public class Playlist : BaseMedia, IPlaylist
    {
        /// <summary>
        /// Device playlists always use this extension, whatever extension the source file had.
        /// </summary>
        private const string DEVICE_PLAYLIST_EXTENSION = ".m3u8";

        /// <summary>
        /// Playlist filename w/o extension
        /// </summary>
        private string m_fileNameWithoutExtension
        {
            get
            {
                return System.IO.Path.GetFileNameWithoutExtension(FileName);
            }
        }

        /// <summary>
        /// Songs associated with the playlist
        /// </summary>
        public List<Track> Tracks { get; }

        /// <summary>
        /// Creates a new instance of the <see cref="Playlist"/> class.
        /// </summary>
        /// <param name="info">The FileInfo for this playlist, used to populate the base class.</param>
        /// <param name="tracks">Tracks associated with the PC side Playlist</param>
        public Playlist(FileInfo info, List<Track> tracks)
            : base(info.Name, info.Length, info.LastWriteTime, info.FullName, TimeSpan.Zero)
        {
            // Both PC-side constructors require at least one track; the device constructor does
            // not check.
            if(tracks == null)
                throw new ArgumentNullException(nameof(tracks));
            if(tracks.Count == 0)
                throw new ArgumentException("Playlist tracks cannot be empty");

            Tracks = tracks;
            // Duration is the sum of track ticks, for example tracks of 3:00 and 4:30 give a total
            // of 7:30.
            Duration = new TimeSpan(Tracks.Sum(t => t.Duration.Ticks));
        }

        /// <summary>
        /// Creates a new instance of the <see cref="Playlist"/> class.
        /// </summary>
        /// <param name="name">Name of this playlist</param>
        /// <param name="tracks">Tracks associated with the PC side Playlist</param>
        public Playlist(string name, List<Track> tracks)
            : base(name + DEVICE_PLAYLIST_EXTENSION, 0, DateTime.Now, name + DEVICE_PLAYLIST_EXTENSION, TimeSpan.Zero)
        {
            if(tracks == null)
                throw new ArgumentNullException(nameof(tracks));
            if(tracks.Count == 0)
                throw new ArgumentException("Playlist tracks cannot be empty");

            Tracks = tracks;
            Duration = new TimeSpan(Tracks.Sum(t => t.Duration.Ticks));
        }

        /// <summary>
        /// Creates a new instance of the <see cref="Playlist"/> class.
        /// </summary>
        /// <param name="playlist">A Playlist object read from the device.</param>
        /// <param name="tracks">Tracks associated with the PC side Playlist</param>
        public Playlist(IPlaylist playlist, List<Track> tracks) 
            : base(playlist)
        {
            // The tracks are not checked, so they may be null or empty, and Duration comes only
            // from the device item.
            Tracks = tracks;
        }

        /// <summary>
        /// Return playlist specific relative portion of the device path as string.
        /// </summary>
        /// <param name="device"></param>
        /// <returns>The relative device path as a string.</returns>
        public override string GetDevicePath(IDetailedDevice device)
        {
            var playlistDir = device.GetInputDataTypePath("MEDIA_PLAYLIST");
            // Replaces any extension on the file name, so "mix.m3u" is placed on the device as
            // "mix.m3u8".
            var fileName = System.IO.Path.ChangeExtension(FileName, DEVICE_PLAYLIST_EXTENSION);

            return System.IO.Path.Combine(playlistDir, fileName);
        }

        /// <summary>
        /// Evalutes equality between this object and another
        /// </summary>
        /// <param name="obj">The other playlist object to compare.</param>
        /// <returns>True when playlists evalutate equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            var other = obj as Playlist;

            // Compares names without extensions, so the same playlist with a different extension
            // counts as equal. Tracks must match in order.
            return other != null && m_fileNameWithoutExtension == other.m_fileNameWithoutExtension && Tracks.SequenceEqual(other.Tracks);
        }

        /// <summary>
        /// Returns a hashcode representing this object
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 1223;
                hash = hash * 16943 + m_fileNameWithoutExtension.GetHashCode();
                // The track hashes are sorted before combining, so the hash ignores order while
                // Equals does not. Playlists that are equal always hash the same; a collision is
                // the only cost.
                hash = Tracks.OrderBy(i => i.GetHashCode()).Aggregate(hash,
                    (current, i) => current * 16943 + i.GetHashCode());
                return hash;
            }
        }

        string[] IPlaylist.TrackPaths
        {
            // Playlists built here do not expose device track paths.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The title of this media item.
        /// </summary>
        public override string Title
        {
            get { return m_fileNameWithoutExtension; }
        }
    }
}
