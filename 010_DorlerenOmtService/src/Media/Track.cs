using System;
using System.IO;
using DeviceManagement.Mtp.Music;
using TagData = TagLib;
using TagFile = TagLib.File;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Media
{
    /// <summary>
    /// Represents a Track type media content.
    /// </summary>
    public class Track : BaseMedia, ITrack
    {
        /// <summary>
        /// Used in device paths when artist or album is blank.
        /// </summary>
        private const string UNKNOWN = "Unknown";

        /// <summary>
        /// Track name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Track Artist name.
        /// </summary>
        public string Artist { get; set; }

        /// <summary>
        /// Track album name.
        /// </summary>
        public string Album { get; set; }

        /// <summary>
        /// Track genre
        /// </summary>
        public string Genre { get; set; }

        /// <summary>
        /// Track number.
        /// </summary>
        public uint Number { get; set; }        

        /// <summary>
        /// Constructs a  new Media using the ITrack provided by the device.
        /// </summary>
        /// <param name="track">The ITrack provided by the device.</param>
        public Track(ITrack track) 
            : base(track)
        {
            Name = track.Title;
            Artist = track.Artist;
            Album = track.Album;
            Genre = track.Genre;
            // A missing track number becomes 0.
            Number = track.TrackNumber ?? default(uint);
        }

        /// <summary>
        /// Constructs a new Track.
        /// </summary>
        /// <param name="fileName">The name of the file for this track.</param>
        /// <param name="fileSize">The size in bytes of the file for this track.</param>
        /// <param name="fileDate">The date of the last update to the file for this track.</param>
        /// <param name="path">The full path of the media file.</param>
        /// <param name="duration">The duration of the media.</param>
        /// <param name="name">Track name of this track.</param>
        /// <param name="artist">Track artist name of this track.</param>
        /// <param name="album">Track album name of this track.</param>
        /// <param name="genre">Track genre of this track.</param>
        /// <param name="number">Track number of this track.</param>
        /// <param name="iTunesTrackId">The iTunes database TrackId, if available.</param>
        public Track(string fileName, long fileSize, DateTime fileDate, string path, 
                     TimeSpan duration, string name, string artist, string album, 
                     string genre, uint number, int? iTunesTrackId = null)
                     : base(fileName, fileSize, fileDate, path, duration, iTunesTrackId)
        {
            // If the name is null the file name is used; as given, not lowercased.
            Name = name?.DefaultIfEmpty() ?? fileName;
            Artist = artist?.DefaultIfEmpty();
            Album = album?.DefaultIfEmpty();
            Genre = genre?.DefaultIfEmpty();
            Number = number;
        }

        /// <summary>
        /// Constructs a new Track using the provided TagFile
        /// </summary>
        /// <param name="tagFile">The File whose tags we want to use for this Track</param>
        public Track(TagFile tagFile)
            : base(System.IO.Path.GetFileName(tagFile.Name), tagFile.Length, File.GetLastWriteTime(tagFile.Name), tagFile.Name, tagFile.Properties.Duration)
        {
            // When the title tag is missing, the file name on disk is used with its original case.
            Name = tagFile.Tag.Title?.DefaultIfEmpty() ?? System.IO.Path.GetFileName(tagFile.Name);
            Artist = tagFile.GetArtist()?.DefaultIfEmpty();
            Album = tagFile.Tag.Album?.DefaultIfEmpty();
            Genre = tagFile.Tag.FirstGenre?.DefaultIfEmpty();
            Number = tagFile.Tag.Track;
        }

        /// <summary>
        /// Return track specific relative portion of the device path as string.
        /// </summary>
        /// <param name="device">MTP devices to use for resolving tracks input directories.</param>
        /// <returns>The relative device path as a string.</returns>
        protected virtual string GetDeviceBasePath(IDetailedDevice device)
        {
            // Audiobook and Podcast override this to pick their own base folder.
            return device.GetInputDataTypePath("MEDIA_TRACK");
        }

        /// <summary>
        /// Return track specific device path as string.
        /// </summary>
        /// <param name='device'>Device to get input data type path.</param>
        /// <returns>The track device path as a string.</returns>
        public override string GetDevicePath(IDetailedDevice device)
        {
            var basePath = GetDeviceBasePath(device);
            // Blank or whitespace-only values both fall back to "Unknown".
            var artist = string.IsNullOrWhiteSpace(Artist) ? UNKNOWN : Artist;
            var album = string.IsNullOrWhiteSpace(Album) ? UNKNOWN : Album;

            // Each invalid file-name character is replaced with "_"; for example "AC/DC" becomes
            // "AC_DC" on Windows.
            artist = string.Join("_", artist.Split(System.IO.Path.GetInvalidFileNameChars()));
            album = string.Join("_", album.Split(System.IO.Path.GetInvalidFileNameChars()));
            // Uses the lowercased FileName, so device file names are always lower case.
            var fileName = string.Join("_", FileName.Split(System.IO.Path.GetInvalidFileNameChars()));

            // The result has the form base/artist/album/file.
            return System.IO.Path.Combine(basePath, artist, album, fileName);
        }

        #region ITrack members
        string ITrack.Album
        {
            get
            {
                return Album;
            }
        }

        uint? ITrack.TrackNumber
        {
            get
            {
                // Always reports a value; a 0 stands in for an unknown number.
                return Number;
            }
        }

        string ITrack.Artist
        {
            get { return Artist; }
        }

        string ITrack.Genre
        {
            get { return Genre; }
        }
        #endregion ITrack members

        /// <summary>
        /// The title of this media item.
        /// </summary>
        public override string Title
        {
            get { return Name; }
        }
    }
}
