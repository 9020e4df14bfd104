namespace DeviceManagement.Mtp.Music;

/// <summary>
/// The media of a music device: its tracks, podcasts, audiobooks and playlists.
/// </summary>
public interface IMusicDeviceManager
{
	Task<IEnumerable<IPlaylist>> GetPlaylistsAsync();
	Task<IEnumerable<ITrack>> GetTracksAsync();
	Task<IEnumerable<IPodcast>> GetPodcastsAsync();
	Task<IEnumerable<IAudiobook>> GetAudiobooksAsync();
	Task<string[]> GetSupportedAudioFormats();
	Task<string[]> GetSupportedPlaylistFormats();
	Task<byte[]> GetAlbumArtAsync(ITrack track);
	Task WriteMediaItemAsync(IMediaItem source, string localPath, string devicePath);
	Task DeleteMediaItemAsync(IMediaItem item);
	Task<ulong> GetMediaSizeAsync();
	Task<bool> GetMediaItemExistsAsync(string devicePath);
}
