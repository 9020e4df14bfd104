using System;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Media;

namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// View model for a track
    /// </summary>
    public class TrackViewModel : MusicItemViewModel
    {
        /// <summary>
        /// Creates a new instance of TrackViewModel
        /// </summary>
        /// <param name="track">The track</param>
        /// <param name="parent">The parent of this track (could be a playlist, artist/album or null)</param>
        /// <exception cref="ArgumentNullException">track cannot be null</exception>
        public TrackViewModel(Track track, MusicItemViewModel parent = null)
            : base(track.Artist, track.Album, track.ExistsOnDevice)
        {
            // The base call reads track members first, so a null track fails there before this
            // check.
            if (track == null)
            {
                throw new ArgumentNullException(nameof(track));
            }

            Track = track;
            Parent = parent;

            Title = Track.Name;

            // Missing artist or album show the Unknown resource rather than an empty segment.
            Description = (Track.Artist ?? Properties.Resources.Unknown) + " • " + (Track.Album ?? Properties.Resources.Unknown);
            SecondaryDescription = Track.Genre;
            // Zero means no track number, so it is shown as null rather than 0.
            TrackNumber = Track.Number > 0 ? Track.Number : (uint?)null;
            Duration = Track.Duration;

            // Note: Playlists ALWAYS get their own TrackViewModels
            IsSelectable = !(parent is PlaylistViewModel) && !Track.IsDrmProtected; // Don't highlight or select DRM files - we never sync them. 
            IsDrmProtected = Track.IsDrmProtected;
        }

        /// <summary>
        /// Creates a new instance of TrackViewModel
        /// </summary>
        /// <param name="podcast">The podcast</param>
        /// <param name="parent">The parent of this podcast (could be a playlist, artist/album or null)</param>
        public TrackViewModel(Podcast podcast, MusicItemViewModel parent = null)
            : base(podcast.Artist, podcast.Album, podcast.ExistsOnDevice)
        {
            if (podcast == null)
            {
                throw new ArgumentNullException(nameof(podcast));
            }

            Track = podcast;
            Parent = parent;

            // Podcasts show their own description instead of artist and album, and no track number
            // or selectability is set.
            Title = podcast.Name;
            Description = podcast.Description;
            Duration = podcast.Duration;
        }

        /// <summary>
        /// Creates a new instance of TrackViewModel
        /// </summary>
        /// <param name="audioBook">The audiobook</param>
        /// <param name="parent">The parent of this audiobook (could be a playlist, artist/album or null)</param>
        public TrackViewModel(AudioBook audioBook, MusicItemViewModel parent = null)
            : base(audioBook.Artist, audioBook.Album, audioBook.ExistsOnDevice)
        {
            if (audioBook == null)
            {
                throw new ArgumentNullException(nameof(audioBook));
            }

            Track = audioBook;
            Parent = parent;

            // Audiobook chapters without a name fall back to their number, e.g. "3".
            Title = !string.IsNullOrWhiteSpace(audioBook.Name) ? audioBook.Name : audioBook.Number.ToString();
            Duration = audioBook.Duration;
        }

        /// <summary>
        /// Gets the track
        /// </summary>
        public Track Track { get; }
    }
}
