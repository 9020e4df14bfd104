/*
 * Music track record that adds album, track number, artist and genre to the common media fields.
 * The cached-object constructor leaves these fields unset because the cache row holds none of
 * them.
 */
namespace DeviceManagement.Mtp.Music;

internal class Track : MediaItem, ITrack
{
	public Track()
	{
	}

	public Track(ITrack track, MtpFile file, MtpFolder parentFolder)
		: base(track, file, parentFolder)
	{
		Album = track.Album;
		TrackNumber = track.TrackNumber;
		Artist = track.Artist;
		Genre = track.Genre;
		IsPartOfCompilation = track.IsPartOfCompilation;
	}

	public Track(MtpDeviceCacheObject cacheObject, string path)
		: base(cacheObject, path)
	{
	}

	public string Album { get; set; }

	public uint? TrackNumber { get; set; }

	public string Artist { get; set; }

	public string Genre { get; set; }
}
