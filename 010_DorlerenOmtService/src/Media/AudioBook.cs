using System;
using DeviceManagement.Mtp.Music;
using FileInfo = System.IO.FileInfo;
using TagFile = TagLib.File;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Media
{
    /// <summary>
    /// Represents a AudioBook type media content.
    /// </summary>
    public class AudioBook : Track, IAudiobook
    {
        /// <summary>
        /// Gets or sets title of this AudioBook.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets author of this AudioBook.
        /// </summary>
        public string Author { get; set; }

        /// <summary>
        /// Gets or sets the narrator of audiobook.
        /// </summary>
        public string Narrator { get; set; }

        /// <summary>
        /// Gets or sets the current disc within this audiobook.
        /// </summary>
        public uint Disc { get; set; }

        /// <summary>
        /// The total number of discs associated with this audiobook.
        /// </summary>
        public uint NumDiscs { get; set; }        

        /// <summary>
        /// Constructs a new AudioBook.
        /// </summary>
        /// <param name="fileName">The name of the file for the media content.</param>
        /// <param name="fileSize">The size in bytes of the file for the media content.</param>
        /// <param name="fileDate">The date of the last update to the file for the media content.</param>
        /// <param name="path">The full path of the media file.</param>
        /// <param name="duration">The duration of the media.</param>
        /// <param name="name">Title of this AudioBook.</param>
        /// <param name="artist">Author of this AudioBook.</param>
        /// <param name="album">Album of this AudioBook.</param>
        /// <param name="genre">Genre of this AudioBook.</param>
        /// <param name="number">Track number of this AudioBook.</param>
        /// <param name="narrator">The narrator for this AudioBook</param>
        /// <param name="disc">The current disc within this audiobook</param>
        /// <param name="numDiscs"> The total number of discs associated with this audiobook</param>
        /// <param name="iTunesTrackId">The iTunes database TrackId, if available.</param>
        public AudioBook(string fileName, long fileSize, DateTime fileDate, string path, TimeSpan duration,
                         string name, string artist, string album, string genre, uint number, string narrator,
                         uint disc, uint numDiscs, int? iTunesTrackId = null)
            : base(fileName, fileSize, fileDate, path, duration, name, artist, album, genre, number, iTunesTrackId)
        {
            // Title and Author repeat the base Name and Artist values, passed through the same
            // DefaultIfEmpty step.
            Title = name?.DefaultIfEmpty();
            Author = artist?.DefaultIfEmpty();
            Narrator = narrator?.DefaultIfEmpty();
            Disc = disc;
            NumDiscs = numDiscs;
        }
        
        /// <summary>
        /// Constructs a  new AudioBook using the provided tagFile
        /// </summary>
        /// <param name="tagFile">The fileTags to read</param>
        public AudioBook(TagFile tagFile) 
            : base(tagFile)
        {
            Title = tagFile.Tag.Title?.DefaultIfEmpty();
            // For tagged files the author comes from the album-artist tag, not from the track
            // artist that the base Track reads.
            Author = tagFile.Tag.FirstAlbumArtist?.DefaultIfEmpty();
            // The narrator is taken from the composer tag.
            Narrator = tagFile.Tag.FirstComposer?.DefaultIfEmpty();
            // Disc and disc count come straight from the tags and may be 0 when the tags are not
            // set.
            Disc = tagFile.Tag.Disc;
            NumDiscs = tagFile.Tag.DiscCount;
        }

        /// <summary>
        /// Constructs a new AudioBook using a IAudiobook provided from the device
        /// </summary>
        /// <param name="audiobook">The IAudiobook provided from the device</param>
        public AudioBook(IAudiobook audiobook) 
            : base(audiobook)
        {
            // Device items carry no narrator or disc data, so those fields get empty or zero
            // defaults.
            Title = audiobook.Title;
            Author = audiobook.Artist;
            Narrator = string.Empty;
            Disc = 0;
            NumDiscs = 0;
        }

        /// <summary>
        /// Return audiobook specific relative portion of the device path as string.
        /// </summary>
        /// <param name="device">MTP devices to use for resolving audiobooks input directories.</param>
        /// <returns>The relative device path as a string.</returns>
        protected override string GetDeviceBasePath(IDetailedDevice device)
        {
            // Only the base folder differs from Track; the artist/album/file layout under it is
            // still built by Track.GetDevicePath.
            return device.GetInputDataTypePath("MEDIA_AUDIOBOOK");
        }
    }
}
