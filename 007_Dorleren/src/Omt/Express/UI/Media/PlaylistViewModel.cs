/*
 * Turns a playlist into display data: the title comes from its file name, and the description
 * holds a song count plus a total running time. Each of its tracks becomes a child track view
 * model whose parent is this playlist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Media;

namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// View model for a playlist
    /// </summary>
    public class PlaylistViewModel : MusicItemViewModel
    {
        /// <summary>
        /// Gets the playlist
        /// </summary>
        public Playlist Playlist { get; }

        /// <summary>
        /// Creates a new instance of PlaylistViewModel
        /// </summary>
        /// <param name="playlist">The content playlist</param>
        /// <exception cref="ArgumentNullException">playlist cannot be null</exception>
        public PlaylistViewModel(Playlist playlist)
            : base(null, null, playlist.ExistsOnDevice)
        {
            if (playlist == null)
            {
                throw new ArgumentNullException(nameof(playlist));
            }

            Playlist = playlist;
            // Drops the folder and extension from the path, so "lists/Road Trip.m3u" gives "Road
            // Trip".
            Title = Path.GetFileNameWithoutExtension(Playlist.FileName);

            // Exactly one track uses the singular text; zero or several tracks pass the count into
            // the plural format.
            Description = Playlist.Tracks.Count == 1
                              ? Properties.Resources.OneSong
                              : string.Format(Properties.Resources.SongsLowercase, Playlist.Tracks.Count);
            if (Playlist.Tracks.Count > 0)
            {
                // Adds up the tick counts of every track into one TimeSpan, so tracks of 3:00 and
                // 4:30 give 7:30.
                var extendedTimeSpan = MusicHelpers.TimeSpanToExtendedString(new TimeSpan(Playlist.Tracks.Sum(i => i.Duration.Ticks)));
                Description += " • " + extendedTimeSpan;
            }

            // Passing this playlist as parent makes TrackViewModel mark every one of these tracks
            // unselectable.
            Items = new List<MusicItemViewModel>(Playlist.Tracks.Select(x => new TrackViewModel(x, this)).ToList());
        }
    }
}
