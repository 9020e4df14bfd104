using System;
using System.IO;
using DeviceManagement;
using DeviceManagement.Mtp.Music;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Media
{
    /// <summary>
    /// A base class encapsulting the properties and functionality of a media type
    /// </summary>
    public abstract class BaseMedia : IEquatable<BaseMedia>, IMediaItem
    {
        /// <summary>
        /// Set only by the device-item constructor; null marks a media item built from a PC-side
        /// file.
        /// </summary>
        private readonly uint? _handle;
        private readonly string _devicePath;

        /// <summary>
        /// When implemented, returns the relative device path for this media content.
        /// </summary>
        /// <param name="device">The device to use for resolving the relative device path of this item's folder.</param>
        /// <returns>The relative device path for the media.</returns>
        public abstract string GetDevicePath(IDetailedDevice device);

        /// <summary>
        /// Media title
        /// </summary>
        public abstract string Title { get; }

        /// <summary>
        /// The name of the file for the media content.
        /// </summary>
        public string FileName { get; }


        /// <summary>
        /// The size in bytes of the file for the media content.
        /// </summary>
        public long FileSize { get; }

        /// <summary>
        /// The date of the last update to the file for the media content.
        /// </summary>
        public DateTime FileDate { get; }

        /// <summary>
        /// The duration of the media.
        /// </summary>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// The iTunes database TrackId, if available.
        /// </summary>
        public int? ITunesTrackId { get; }

        /// <summary>
        /// Returns true if this media file exists on the device.
        /// </summary>
        public bool ExistsOnDevice { get; set; }

        /// <summary>
        /// The full path of the media file.
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// Constructs a new BaseMedia object
        /// </summary>
        /// <param name="fileName">The name of the file for the media content.</param>
        /// <param name="fileSize">The size in bytes of the file for the media content.</param>
        /// <param name="fileDate">The date of the last update to the file for the media content.</param>
        /// <param name="path">The full path of the media file.</param>
        /// <param name="duration">The duration of the media.</param>
        /// <param name="iTunesTrackId">The iTunes database TrackId, if available.</param>
        protected BaseMedia(string fileName, long fileSize, DateTime fileDate, string path, TimeSpan duration, int? iTunesTrackId = null)
        {
            // Whitespace-only names are rejected as well as null ones.
            if(string.IsNullOrWhiteSpace(fileName))
                throw new ArgumentNullException(nameof(fileName));
            // Zero is allowed despite the message text; only negative sizes throw.
            if(fileSize < 0)
                throw new ArgumentException($"File size must be greater than zero: {fileSize}");
            if(string.IsNullOrWhiteSpace(path))
                throw new ArgumentNullException(nameof(path));
            // A zero duration is allowed; only negative durations throw.
            if(duration.TotalSeconds < 0)
                throw new ArgumentException($"Duration must be greater than zero: {duration.TotalSeconds}");

            // The name is lowercased so that Equals and GetHashCode match names regardless of
            // case.
            FileName = fileName.ToLowerInvariant();
            FileSize = fileSize;
            FileDate = fileDate;
            Duration = duration;
            ITunesTrackId = iTunesTrackId;
            Path = path;
        }

        /// <summary>
        /// Constructs a new BaseMedia object with provided IMediaItem
        /// </summary>
        /// <param name="item">Properties for the media on the device</param>
        protected BaseMedia(IMediaItem item)
        {
            // This path skips the argument checks and leaves Path and ITunesTrackId unset. A
            // missing size or duration becomes 0, and FileDate is MinValue because the device
            // supplies none.
            FileName = item.FileName.ToLowerInvariant();
            FileSize = (long)(item.Size ?? 0);
            FileDate = DateTime.MinValue;
            Duration = item.Duration ?? TimeSpan.Zero;
            _handle = item.Handle;
            _devicePath = item.Path;
        }

        /// <summary>
        /// Evalutes equality between this object and another
        /// </summary>
        /// <param name="other">The other BaseMedia object to compare.</param>
        /// <returns>True when base media evalutate equal, otherwise false.</returns>
        public bool Equals(BaseMedia other)
        {
            if(other == null)
                return false;
            if(ReferenceEquals(this, other))
                return true;
            // Equality uses only the lowercased file name and the size, so the same file in two
            // folders counts as equal.
            return (FileSize == other.FileSize && FileName == other.FileName);
        }

        /// <summary>
        /// Evalutes equality between this object and another
        /// </summary>
        /// <param name="obj">The other BaseMedia object to compare.</param>
        /// <returns>True when base media evalutate equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as BaseMedia);
        }

        /// <summary>
        /// Returns a hashcode representing this object
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the same two fields that Equals compares, so equal items always hash the
                // same; unchecked lets the multiply overflow and wrap without throwing.
                var hash = 1223;
                hash = hash * 16943 + FileName.GetHashCode();
                hash = hash * 16943 + FileSize.GetHashCode();
                return hash;
            }
        }

        #region IMediaItem members
        uint IMediaItem.Handle
        {
            get
            {
                // Only items read from the device have a handle; for PC-side items this throws.
                if(! _handle.HasValue)
                    throw new NotSupportedException();

                return _handle.GetValueOrDefault();
            }
        }

        string IMediaItem.Path
        {
            get
            {
                // Returns the path reported by the device, not the PC Path property, and throws
                // for items that were not read from a device.
                return _devicePath ?? throw new NotSupportedException();
            }
        }

        ulong? IMediaItem.Size
        {
            // FileSize is never negative here, because the constructors reject negatives or start
            // from an unsigned value, so the cast cannot wrap.
            get { return (ulong)FileSize; }
        }

        string IMediaItem.FileName
        {
            get { return FileName; }
        }

        TimeSpan? IMediaItem.Duration
        {
            get { return Duration; }
        }

        #endregion IMediaItem members 
    }
}
