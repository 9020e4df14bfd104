/*
 * Podcast media record built either from source podcast metadata with its device file and parent
 * folder, or from a cached object and path.
 */
namespace DeviceManagement.Mtp.Music;

internal class Podcast : Track, IPodcast
{
	public Podcast()
	{
	}

	public Podcast(IPodcast podcast, MtpFile file, MtpFolder parentFolder)
		: base(podcast, file, parentFolder)
	{
		Album = podcast.Album;
		Title = podcast.Title;
		Duration = podcast.Duration;
		TrackNumber = podcast.TrackNumber;
		Artist = podcast.Artist;
		Genre = podcast.Genre;
	}

	public Podcast(MtpDeviceCacheObject cacheObject, string path)
		: base(cacheObject, path)
	{
	}
}
