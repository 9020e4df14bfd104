/*
 * Media browse categories; each Local kind has a matching Device kind: playlists, artists, albums,
 * songs, genres, podcasts, audiobooks.
 */
namespace Dorleren.Omt.Express.UI.Media
{
	public enum MediaCategory
	{
		LocalPlaylists,
		LocalArtists,
		LocalAlbums,
		LocalSongs,
		LocalGenres,
		LocalPodcasts,
        LocalAudiobooks,
		DevicePlaylists,
		DeviceArtists,
		DeviceAlbums,
		DeviceSongs,
		DeviceGenres,
        DevicePodcasts,
        DeviceAudiobooks,
	}
}
