using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Media
{
    /// <summary>
    /// A class to encapsulate the results of an index on a device.
    /// </summary>
    public class MediaIndex
    {
        /// <summary>
        /// A list of all AudioBooks on the device.
        /// </summary>
        public List<AudioBook> AudioBooks { get; }

        /// <summary>
        /// A list of all Podcasts on the device.
        /// </summary>
        public List<Podcast> Podcasts { get; }

        /// <summary>
        /// A list of all Tracks on the device.
        /// </summary>
        public List<Track> Tracks { get; }

        /// <summary>
        /// A list of all Playlists on the device.
        /// </summary>
        public List<Playlist> Playlists { get; }

        /// <summary>
        /// True if there is no content loaded into the index.
        /// </summary>
        public bool IsEmpty
        {
            // True only when all four lists are empty; zero-byte items still count as content.
            get { return ContentCount <= 0; }
        }

        /// <summary>
        /// The collective size (in bytes) of the content.
        /// </summary>
        public long CollectiveContentSize { get; }

        /// <summary>
        /// The number of items in the content library.
        /// </summary>
        public int ContentCount { get; }

        /// <summary>
        /// Constructs a new MediaIndex. 
        /// </summary>
        /// <param name="audioBooks">An optional list of AudioBooks betweeen 0 and n amount of elements</param>
        /// <param name="podcasts">An optional list of podcasts between 0 and n elements</param>
        /// <param name="tracks">An optional list of tracks between 0 and n elements</param>
        /// <param name="playlists">An optional list of playlists between 0 and n elements</param>
        public MediaIndex(IEnumerable<AudioBook> audioBooks = null, IEnumerable<Podcast> podcasts = null,
            IEnumerable<Track> tracks = null, IEnumerable<Playlist> playlists = null)
        {
            // Each source is copied into a new list; a null argument becomes an empty list, so
            // none of the lists is ever null.
            AudioBooks = audioBooks?.ToList() ?? new List<AudioBook>();
            Podcasts = podcasts?.ToList() ?? new List<Podcast>();
            Tracks = tracks?.ToList() ?? new List<Track>();
            Playlists = playlists?.ToList() ?? new List<Playlist>();

            // Sums the lists as they are at construction time; later changes to the public lists
            // do not update this total or ContentCount.
            CollectiveContentSize = AudioBooks.Sum(x => x.FileSize) + Podcasts.Sum(x => x.FileSize)
                + Tracks.Sum(x => x.FileSize) + Playlists.Sum(x => x.FileSize); 
            ContentCount =  AudioBooks.Count + Podcasts.Count + Playlists.Count + Tracks.Count;
        }
    }
}
