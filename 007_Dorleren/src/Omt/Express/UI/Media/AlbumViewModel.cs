/*
 * Builds the view-model node for one album from a non-empty list of tracks. The title comes from
 * the first track, and each track becomes a child node, sorted by track number. When the node sits
 * under an artist or genre node, it stays open and cannot be selected or collapsed.
 */
using Dorleren.Omt.Service.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Media
{
    public class AlbumViewModel : MusicItemViewModel
    {
        public AlbumViewModel(List<Track> tracks, string artist, string album, MusicItemViewModel parent = null)
            : base(artist, album, tracks.All(i => i.ExistsOnDevice))
        {
            if (tracks == null || tracks.Count == 0)
            {
                throw new ArgumentException("At least one track must be supplied.");
            }

            Parent = parent;

            var firstTrack = tracks.First();
            Title = firstTrack.Album;
            Description = artist;
            // Under an artist or genre parent, an unknown genre is hidden. Any other genre is
            // shown, and so is an unknown genre on a top-level album.
            SecondaryDescription = firstTrack.Genre == Resources.Unknown && (parent is ArtistViewModel || parent is GenreViewModel) ? null : firstTrack.Genre;

            // The children are ordered by Number, so the tracks can be supplied in any order.
            Items = new List<MusicItemViewModel>(tracks
                .OrderBy(i => i.Number)
                .Select(x => new TrackViewModel(x, this))
                .ToList());

            if (parent is ArtistViewModel || parent is GenreViewModel)
            {
                IsSelectable = false;
                IsExpanded = true;
                IsCollapsable = false;
            }
        }
    }
}
