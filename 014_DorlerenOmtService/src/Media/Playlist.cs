/*
 * Represents a playlist as an ordered list of tracks with a total duration. The device copy goes
 * under the folder of the device's MEDIA_PLAYLIST data type with an .m3u8 extension. Equality
 * compares the file name without its extension and the track order, while the hash ignores track
 * order. The track-path view of the IPlaylist interface is not supported.
 */
using DeviceManagement.Mtp.Music;
using DeviceXmlUtil;
using Dorleren.Omt.Service.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dorleren.Omt.Service.Media
{
	/// <summary>
	/// Represents playlists of tracks. And allows for comparing them 
	/// </summary>
	public class Playlist : BaseMedia, IPlaylist
	{
		private const string DevicePlaylistExtension = ".m3u8";

		/// <summary>
		/// Dropping the extension lets "Road.m3u" and "Road.m3u8" compare as the same playlist.
		/// </summary>
		private string m_fileNameWithoutExtension
		{
			get
			{
				return System.IO.Path.GetFileNameWithoutExtension(FileName);
			}
		}

		/// <summary>
		/// Build playlist from <paramref name="info"/> and the <paramref name="tracks"/>
		/// found in this playlist
		/// <para>An <see cref="ArgumentException"/> will be thrown if the track count is zero</para>
		/// </summary>
		/// <param name="info">Playlist info</param>
		/// <param name="tracks">Iter</param>
		public Playlist(FileInfo info, List<Track> tracks) : base(info.Name, info.Length, info.LastWriteTime, info.FullName, TimeSpan.Zero)
		{
			if (tracks == null)
			{
				throw new ArgumentNullException(nameof(tracks));
			}

			if (tracks.Count == 0)
			{
				throw new ArgumentException("Playlist tracks cannot be empty");
			}

			Tracks = tracks;

			// Duration is the sum of the track durations in ticks; tracks of 3:00 and 4:30 give
			// 7:30.
			Duration = new TimeSpan(Tracks.Sum(t => t.Duration.Ticks));
		}

		/// <summary>
		/// The name doubles as file name and path with ".m3u8" added; size is zero and the date is
		/// the current time.
		/// </summary>
		public Playlist(string name, List<Track> tracks) : base(name + DevicePlaylistExtension, 0L, DateTime.Now, name + DevicePlaylistExtension, TimeSpan.Zero)
		{
			if (tracks == null)
			{
				throw new ArgumentNullException(nameof(tracks));
			}

			if (tracks.Count == 0)
			{
				throw new ArgumentException("Playlist tracks cannot be empty");
			}

			Tracks = tracks;

			Duration = new TimeSpan(Tracks.Sum(t => t.Duration.Ticks));
		}

		/// <summary>
		/// No null or empty check here, and Duration is left to the base copy rather than summed
		/// from the tracks.
		/// </summary>
		public Playlist(IPlaylist playlist, List<Track> tracks) : base(playlist)
		{
			Tracks = tracks;
		}

		public List<Track> Tracks { get; }

		public override string GetDevicePath(XmlDevice xmlDevice)
		{
			string basePath = xmlDevice.GetDataType("MEDIA_PLAYLIST", TransferDirection.OutputFromUnit)?.Location.Path;
			// A device without a MEDIA_PLAYLIST data type gives a path that is just the file name.
			if (basePath == null)
			{
				basePath = String.Empty;
			}
			string fileName = System.IO.Path.ChangeExtension(FileName, DevicePlaylistExtension);
			return System.IO.Path.Combine(basePath, fileName);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (this == obj)
			{
				return true;
			}

			Playlist playlist = obj as Playlist;

			// Track order matters: the same tracks in a different order are not equal.
			return (playlist != null) && (m_fileNameWithoutExtension == playlist.m_fileNameWithoutExtension) && (Tracks.SequenceEqual(playlist.Tracks));
		}

		public override int GetHashCode()
		{
			unchecked
			{
				const int seed = 1223;
				int hashCode = seed;
				hashCode = (hashCode * 16943) + m_fileNameWithoutExtension.GetHashCode();
				// Track hashes are sorted before folding, so any two playlists that Equals accepts
				// produce the same hash.
				hashCode = Tracks.OrderBy(i => i.GetHashCode()).Aggregate(hashCode, (current, i) => (current * 16943) + i.GetHashCode());
				return hashCode;
			}
		}

		string[] IPlaylist.TrackPaths
		{
			get
			{
				// Callers must use Tracks; this interface member always throws.
				throw new NotSupportedException();
			}
		}

		public override String Title
		{
			get
			{
				return m_fileNameWithoutExtension;
			}
		}
	}
}
