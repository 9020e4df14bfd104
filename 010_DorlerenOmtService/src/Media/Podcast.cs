using System;
using System.IO;
using DeviceManagement.Mtp.Music;
using TagFile = TagLib.File;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Media
{
    /// <summary>
    /// Represents a podcast type media content.
    /// </summary>
    public class Podcast : Track, IPodcast
    {
        /// <summary>
        /// Gets or sets the Podcast Date
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the Podcast Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Constructs a new Podcast.
        /// </summary>
        /// <param name="fileName">The name of the file for the media content.</param>
        /// <param name="fileSize">The size in bytes of the file for the media content.</param>
        /// <param name="fileDate">The date of the last update to the file for the media content.</param>
        /// <param name="path">The full path of the media file.</param>
        /// <param name="duration">The duration of the media.</param>
        /// <param name="name">Track name of this Podcast.</param>
        /// <param name="artist">Track artist name of this Podcast.</param>
        /// <param name="album">Track album name of this Podcast.</param>
        /// <param name="genre">Track genre of this Podcast.</param>
        /// <param name="number">Track number of this Podcast.</param>
        /// <param name="podcastDate">Podcast date.</param>
        /// <param name="description">Podcast description.</param>
        /// <param name="iTunesTrackId">The iTunes database TrackId, if available.</param>
        public Podcast(string fileName, long fileSize, DateTime fileDate, string path, TimeSpan duration,
                       string name, string artist, string album, string genre, uint number, DateTime podcastDate, 
                       string description, int? iTunesTrackId = null)
            : base(fileName, fileSize, fileDate, path, duration, name, artist, album, genre, number, iTunesTrackId)
        {
            Date = podcastDate;
            // Passes through DefaultIfEmpty, like the other Track text fields.
            Description = description?.DefaultIfEmpty();
        }
        
        /// <summary>
        /// Constructs a new Podcast using the provided tagfile.
        /// </summary>
        /// <param name="tagFile">The File whose tags we want to use for this Podcast</param>
        public Podcast(TagFile tagFile) 
            : base(tagFile)
        {
            // The date is the file's last write time on disk, not a date read from a tag.
            Date = File.GetLastWriteTime(tagFile.Name);
            // The description comes from the comment tag.
            Description = tagFile.Tag.Comment?.DefaultIfEmpty();
        }

        /// <summary>
        /// Constructs a  new Podcast using the IPodcast provided by the device.
        /// </summary>
        /// <param name="podcast">The IPodcast provided by the device.</param>
        public Podcast(IPodcast podcast) 
            : base(podcast)
        {
            // Device podcasts carry no date or description, so placeholders are used.
            Date = DateTime.MinValue;
            Description = string.Empty;
        }

        /// <summary>
        /// Return podcast specific relative portion of the device path as string.
        /// </summary>
        /// <param name="device">MTP devices to use for resolving podcasts input directories.</param>
        /// <returns>The relative device path as a string.</returns>
        protected override string GetDeviceBasePath(IDetailedDevice device)
        {
            return device.GetInputDataTypePath("MEDIA_PODCAST");
        }

     }
}
