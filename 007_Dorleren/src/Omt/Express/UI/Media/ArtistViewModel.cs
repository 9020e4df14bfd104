using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Media;

namespace Dorleren.Omt.Express.UI.Media
{
	public class ArtistViewModel : MusicItemViewModel
	{
		/// <summary>
		/// The artist of the first track, with the albums of the tracks on the device.
		/// </summary>
		public ArtistViewModel(List<Track> tracks)
			: base(tracks.First().Artist, null, tracks.All(i => i.ExistsOnDevice))
		{
			Title = tracks.First().Artist;
			Items = ArrangeAlbums(tracks).ToList<MusicItemViewModel>();
		}

		/// <summary>
		/// Return the album view models for the tracks that exist on the device, grouped by album.
		/// </summary>
		private IEnumerable<AlbumViewModel> ArrangeAlbums(IEnumerable<Track> tracks)
		{
			// Every album is labelled with the first track's artist, even when that track is not
			// on the device. If tracks is empty, no group exists, so this null is never
			// dereferenced.
			var track = tracks.FirstOrDefault();
			// The query is lazy. Tracks are filtered and grouped again each time the result is
			// enumerated, and each pass builds new AlbumViewModel instances.
			var sortedDictionary = tracks.Where(i => i.ExistsOnDevice)
                .GroupBy(i => i.Album)
                .Select(i => new AlbumViewModel(i.ToList(), track.Artist, i.Key, this));

			return sortedDictionary;
		}
	}
}
