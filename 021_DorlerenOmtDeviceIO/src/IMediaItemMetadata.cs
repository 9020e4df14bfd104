/*
 * Declares a read-only contract exposing a media item's album art as raw bytes.
 */
namespace Dorleren.Omt.Device.IO
{
	public interface IMediaItemMetadata
	{
		byte[] AlbumArt { get; }
	}
}
