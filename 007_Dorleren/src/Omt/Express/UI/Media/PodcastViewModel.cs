using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Media;

namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// Model for podcasts
    /// </summary>
    public class PodcastViewModel : MusicItemViewModel
    {
        /// <summary>
        /// Creates a new instance of PodcastViewModel
        /// </summary>
        /// <param name="podcasts">The podcasts for a specific album/show</param>
        /// <param name="artist">The artist/author</param>
        /// <param name="album">The album/show</param>
        /// <exception cref="ArgumentException">podcasts must have at least one podcast</exception>
        public PodcastViewModel(List<Podcast> podcasts, string artist, string album)
            : base(artist, album, podcasts.All(i => i.ExistsOnDevice))
        {
            // The base call above enumerates podcasts, so a null list throws
            // NullReferenceException before this check; only an empty list reaches it.
            if (podcasts == null || !podcasts.Any())
            {
                throw new ArgumentException("At least one podcast must be supplied.");
            }

            // Title comes from the first item as given, before sorting; all items are assumed to
            // share the same album.
            var podcast = podcasts.First();

            Title = podcast.Album;
            Description = podcasts.Count == 1
                              ? Properties.Resources.OneEpisodeLowercase
                              : string.Format(Properties.Resources.EpisodesLowercase, podcasts.Count);

            // Episodes are listed newest first by date.
            podcasts = podcasts.OrderByDescending(x => x.Date).ToList();

            Items = new List<MusicItemViewModel>(podcasts.Select(x => new TrackViewModel(x, this)).ToList());
        }
    }
}
