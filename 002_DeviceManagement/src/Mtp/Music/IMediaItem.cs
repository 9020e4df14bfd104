namespace DeviceManagement.Mtp.Music;

/// <summary>
/// A media file on a music device, as the device's media database describes it.
/// </summary>
public interface IMediaItem
{
	uint Handle { get; }
	string Path { get; }
	ulong? Size { get; }
	string FileName { get; }
	TimeSpan? Duration { get; }
	string Title { get; }
	bool? IsPartOfCompilation { get; }
	DateTime? FileDate { get; }
}

public interface ITrack : IMediaItem
{
	string Album { get; }
	uint? TrackNumber { get; }
	string Artist { get; }
	string Genre { get; }
}

public interface IPodcast : ITrack
{
}

public interface IAudiobook : ITrack
{
}

public interface IPlaylist : IMediaItem
{
	string[] TrackPaths { get; }
}
