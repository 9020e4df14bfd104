/*
 * Picks the WPF data template for a music library item from its view-model type. For albums and
 * tracks, the type of the parent view model also decides the template, so the same item can look
 * different under different parents.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Media
{
    public class MusicDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate StandardParentTemplate { get; set; }
        public DataTemplate ArtistOrGenreChildTemplate { get; set; }
        public DataTemplate PodcastTemplate { get; set; }
        public DataTemplate AudiobookTemplate { get; set; }
        public DataTemplate AlbumTemplate { get; set; }
        public DataTemplate AlbumChildTemplate { get; set; }
        public DataTemplate AudiobookChildTemplate { get; set; }
        public DataTemplate PlaylistChildTemplate { get; set; }
        public DataTemplate TrackTemplate { get; set; }
        public DataTemplate PodcastChildTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            switch (item)
            {
                // Playlists, artists and genres share a single parent template.
                case PlaylistViewModel _:
                case ArtistViewModel _:
                case GenreViewModel _:
                    return StandardParentTemplate;
                case PodcastViewModel _:
                    return PodcastTemplate;
                case AudiobookViewModel _:
                    return AudiobookTemplate;
                // An album whose Parent is an artist or genre gets the child template. An album
                // with any other parent, or none, gets AlbumTemplate.
                case AlbumViewModel album:
                    return album.Parent is ArtistViewModel || album.Parent is GenreViewModel ?
                        ArtistOrGenreChildTemplate : AlbumTemplate;
                // For example, a track whose Parent is a PodcastViewModel gets
                // PodcastChildTemplate, and a track with a null or unlisted parent falls back to
                // TrackTemplate.
                case TrackViewModel track:
                    return track.Parent switch
                    {
                        AlbumViewModel _ => AlbumChildTemplate,
                        AudiobookViewModel _ => AudiobookChildTemplate,
                        PlaylistViewModel _ => PlaylistChildTemplate,
                        PodcastViewModel _ => PodcastChildTemplate,
                        _ => TrackTemplate
                    };
            }

            // Any other item type, or null, gets no template from this selector.
            return null;
        }
    }
}
