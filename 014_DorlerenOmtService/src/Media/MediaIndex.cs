/*
 * Groups the audiobooks, podcasts, tracks and playlists of one media set and precomputes their
 * combined byte size and item count.
 */
namespace Dorleren.Omt.Service.Media
{
    using System.Collections.Generic;
    using System.Linq;

    public class MediaIndex
    {
        public MediaIndex(IEnumerable<AudioBook> audioBooks = null, IEnumerable<Podcast> podcasts = null, IEnumerable<Track> tracks = null, IEnumerable<Playlist> playlists = null)
        {
            // Each sequence is copied into a new list, and a null argument becomes an empty list,
            // so these properties are never null.
            this.AudioBooks = audioBooks?.ToList() ?? new List<AudioBook>();
            this.Podcasts = podcasts?.ToList() ?? new List<Podcast>();
            this.Tracks = tracks?.ToList() ?? new List<Track>();
            this.Playlists = playlists?.ToList() ?? new List<Playlist>();
            // Totals are fixed here, so adding to the lists later leaves CollectiveContentSize,
            // ContentCount and IsEmpty unchanged. Two audiobooks of 100 and 50 bytes alone give
            // 150 and 2.
            this.CollectiveContentSize = this.AudioBooks.Sum(x => x.FileSize) + this.Podcasts.Sum(x => x.FileSize) + this.Tracks.Sum(x => x.FileSize) + this.Playlists.Sum(x => x.FileSize);
            this.ContentCount = this.AudioBooks.Count + this.Podcasts.Count + this.Playlists.Count + this.Tracks.Count;
        }

        public List<AudioBook> AudioBooks { get; }
        
        public List<Podcast> Podcasts { get; }

        public List<Track> Tracks { get; }

        public List<Playlist> Playlists { get; }

        public bool IsEmpty => this.ContentCount <= 0;

        public long CollectiveContentSize { get; }

        public int ContentCount { get; }
    }
}
