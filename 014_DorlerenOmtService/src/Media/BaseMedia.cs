/*
 * Holds the shared file facts of a media item and defines identity for all derived media types. A
 * local file goes through the validating constructor, which records its local path and folder. An
 * IMediaItem read from a device keeps the device handle and device path instead. Equality and
 * hashing use only the lowercased file name and the size. The explicit IMediaItem members hand the
 * same data back to device-facing code.
 */
namespace Dorleren.Omt.Service.Media
{
    using System;
    using System.IO;

    using DeviceManagement.Mtp.Music;

    using DeviceXmlUtil;

    public abstract class BaseMedia : IEquatable<BaseMedia>, IMediaItem
    {
        private readonly uint? _handle;

        private readonly string _devicePath;

        protected BaseMedia(string fileName, long fileSize, DateTime fileDate, string path, TimeSpan duration, int? iTunesTrackId = null, bool isPartOfCompilation = false, bool isDrmProtected = false)
        {
            // Blank names and paths are rejected, as are negative sizes and durations; zero size
            // and zero duration pass.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            if (fileSize < 0)
            {
                throw new ArgumentException($"File size must be greater than zero: {fileSize}");
            }

            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentNullException(nameof(path));
            }

            if (duration.TotalSeconds < 0)
            {
                throw new ArgumentException($"Duration must be greater than zero: {duration.TotalSeconds}");
            }

            // Lowercasing here makes Equals and GetHashCode treat names that differ only in case
            // as the same file.
            this.FileName = fileName.ToLowerInvariant();
            this.FileSize = fileSize;
            this.FileDate = fileDate;
            this.Duration = duration;
            this.ITunesTrackId = iTunesTrackId;
            this.Path = path;
            this.IsPartOfCompilation = isPartOfCompilation;
            this.IsDrmProtected = isDrmProtected;
            // DirectoryPath is the parent folder of the local path, or empty when FileInfo finds
            // no parent.
            this.DirectoryPath = new FileInfo(path).Directory?.FullName ?? string.Empty;
        }

        protected BaseMedia(IMediaItem item)
        {
            this.FileName = item.FileName.ToLowerInvariant();
            // Missing device values fall back to size 0, DateTime.MinValue and zero duration.
            this.FileSize = (long)(item.Size ?? 0);
            this.FileDate = item.FileDate ?? DateTime.MinValue;
            this.Duration = item.Duration ?? TimeSpan.Zero;
            this._handle = item.Handle;
            this._devicePath = item.Path;
            this.IsPartOfCompilation = item.IsPartOfCompilation ?? false;
            this.IsDrmProtected = false;
        }

        public abstract string GetDevicePath(XmlDevice xmlDevice);

        public string FileName { get; }

        public long FileSize { get; }

        public DateTime FileDate { get; }

        public TimeSpan Duration { get; set; }

        public int? ITunesTrackId { get; }

        public bool ExistsOnDevice { get; set; }

        public string Path { get; }

        public bool IsPartOfCompilation { get; }

        public bool IsDrmProtected { get; }

        public abstract string Title { get; }

        public string DirectoryPath { get; }

        public bool Equals(BaseMedia other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Path and derived type are ignored, so a Track and an AudioBook both named "a.mp3"
            // with 10 bytes are equal.
            return this.FileSize == other.FileSize && this.FileName == other.FileName;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as BaseMedia);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash combines the same two fields Equals compares, so equal items share a
                // hash; unchecked lets the multiplication wrap instead of throwing.
                var hashCode = 1223;
                hashCode = (hashCode * 16943) + this.FileName.GetHashCode();
                hashCode = (hashCode * 16943) + this.FileSize.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// The handle and device path are set only by the IMediaItem constructor; on a locally
        /// built item, reading them throws NotSupportedException.
        /// </summary>
        uint IMediaItem.Handle => this._handle ?? throw new NotSupportedException();

        string IMediaItem.Path => this._devicePath ?? throw new NotSupportedException();

        ulong? IMediaItem.Size => (ulong)this.FileSize;

        string IMediaItem.FileName => this.FileName;

        TimeSpan? IMediaItem.Duration => this.Duration;

        bool? IMediaItem.IsPartOfCompilation => this.IsPartOfCompilation;

        DateTime? IMediaItem.FileDate => this.FileDate;
    }
}
