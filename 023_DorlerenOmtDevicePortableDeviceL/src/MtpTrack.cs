namespace Dorleren.Omt.Device.PortableDeviceLib
{
    using System;

    /// <summary>
    /// Represents a track in MTP.
    /// </summary>
    internal sealed class MtpTrack : MtpFile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MtpTrack"/> class.
        /// </summary>
        /// <param name="id">The unique identifier of the track.</param>
        /// <param name="name">The name of the track.</param>
        /// <param name="path">The path of the track.</param>
        /// <param name="trackName">The name of the track.</param>
        /// <param name="duration">The duration of the track.</param>
        /// <param name="artist">The artist of the track.</param>
        /// <param name="genre">The genre of the track.</param>
        /// <param name="album">The album of the track.</param>
        /// <param name="trackNum">The track number.</param>
        /// <param name="size">The size of the track.</param>
        /// <param name="created">The creation date of the track.</param>
        /// <param name="modified">The modification date of the track.</param>
        public MtpTrack(string id, string name, string path, string trackName = null, TimeSpan? duration = null, string artist = null, string genre = null, string album = null, int? trackNum = null, ulong? size = null, DateTime? created = null, DateTime? modified = null)
            : base(id, name, path, size, created, modified)
        {
            // Every track detail is optional and defaults to null, so a track with no metadata
            // from the device still builds; readers must treat null as unknown rather than empty
            // or zero.
            TrackName = trackName;
            // Duration stays null when the length is not reported, so code summing play time has
            // to skip or handle missing values instead of counting them as zero.
            Duration = duration;
            Artist = artist;
            Genre = genre;
            Album = album;
            // TrackNum is kept exactly as passed, with no range check, so zero, negative or
            // repeated numbers within an album reach callers unchanged.
            TrackNum = trackNum;
        }

        /// <summary>
        /// Gets the album of the track.
        /// </summary>
        public string Album { get; }

        /// <summary>
        /// Gets the artist of the track.
        /// </summary>
        public string Artist { get; }

        /// <summary>
        /// Gets the duration of the track.
        /// </summary>
        public TimeSpan? Duration { get; }

        /// <summary>
        /// Gets the genre of the track.
        /// </summary>
        public string Genre { get; }

        /// <summary>
        /// Gets the name of the track.
        /// </summary>
        public string TrackName { get; }

        /// <summary>
        /// Gets the track number.
        /// </summary>
        public int? TrackNum { get; }
    }
}
