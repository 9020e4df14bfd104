/*
 * Builds the node for one genre from a non-empty track list. The tracks are grouped into album
 * child nodes, and the description sums up the album and song counts. The genre title comes from
 * the first track.
 */
using Dorleren.Omt.Service.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Common;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Media
{
    public class GenreViewModel : MusicItemViewModel
    {
        public GenreViewModel(List<Track> tracks)
            : base(null, null, tracks.All(i => i.ExistsOnDevice))
        {
            if (tracks == null || tracks.Count == 0)
            {
                throw new ArgumentException("At least one track must be supplied.");
            }

            var firstTrack = tracks.First();
            Title = firstTrack.Genre;

            // Grouping is by album and artist together, so two artists with the same album name
            // give two album nodes. Each album gets this node as its parent, which fixes it open.
            Items = new List<MusicItemViewModel>(tracks
                                                .GroupBy(i => new { i.Album, i.Artist })
                                                .Select(i => new AlbumViewModel(i.ToList(), i.Key.Artist, i.Key.Album, this))
                                                .ToList<MusicItemViewModel>());

            // A count of one uses the singular text. For example, 2 albums and 1 track give the
            // plural album text and the single-song text.
            Description = $"{(Items.Count == 1 ? Resources.OneAlbum : string.Format(Resources.AlbumsLowercase, Items.Count))} • {(tracks.Count == 1 ? Resources.OneSong : string.Format(Resources.SongsLowercase, tracks.Count))}";
        }
    }
}
