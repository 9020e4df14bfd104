/*
 * Declares read-only properties of one device media entry: tag fields, duration, file path and
 * size, a playlist flag and numeric identifiers.
 */
using System;

namespace Dorleren.Omt.Device.IO
{
	public interface IDeviceMediaItem
	{
		string Name { get; }

		string Artist { get; }

		string Album { get; }

		string Genre { get; }

		TimeSpan Duration { get; }

		int TrackNumber { get; }

		string FilePath { get; }

		string Filename { get; }

		bool IsPlaylist { get; }

		long FileSize { get; }

		uint NodeId { get; }

		uint[] TrackIds { get; }

	}
}
