/*
 * Playlist media record that stores the paths of its tracks rather than the tracks themselves.
 */
using System.Linq;

namespace DeviceManagement.Mtp.Music;

internal class Playlist : MediaItem, IPlaylist
{
	public Playlist()
	{
	}

	public Playlist(IPlaylist playlist, System.Collections.Generic.IEnumerable<Track> tracks, MtpFile file, MtpFolder parentFolder)
		: base(playlist, file, parentFolder)
	{
		// Tracks built through the MediaItem constructors have lowercased paths, matching their
		// record keys.
		TrackPaths = tracks.Select(i => i.Path).ToArray();
	}

	public Playlist(MtpDeviceCacheObject cacheObject, string path)
		: base(cacheObject, path)
	{
	}

	public string[] TrackPaths { get; set; }
}
