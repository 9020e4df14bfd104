/*
 * Audiobook media record built either from source metadata plus its device file and parent folder,
 * or from a cached object and its path.
 */
namespace DeviceManagement.Mtp.Music;

internal class Audiobook : Track, IAudiobook
{
	public Audiobook()
	{
	}

	public Audiobook(IAudiobook audiobook, MtpFile file, MtpFolder parentFolder)
		: base(audiobook, file, parentFolder)
	{
		Album = audiobook.Album;
		Title = audiobook.Title;
		Duration = audiobook.Duration;
		TrackNumber = audiobook.TrackNumber;
		Artist = audiobook.Artist;
		Genre = audiobook.Genre;
	}

	public Audiobook(MtpDeviceCacheObject cacheObject, string path)
		: base(cacheObject, path)
	{
	}
}
