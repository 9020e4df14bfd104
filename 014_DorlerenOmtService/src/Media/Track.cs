/*
 * Audio track with name, artist, album, genre and number, built from an ITrack, explicit values or
 * a TagLib file. The device path goes under the MEDIA_TRACK folder as artist, then album, then
 * file name, with a fixed artist for compilations and invalid file-name characters replaced.
 * Podcast reuses the path logic by overriding the base-folder lookup and the path layout.
 */
using DeviceManagement.Mtp.Music;
using DeviceXmlUtil;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Service.Utility;
using System;
using System.IO;

namespace Dorleren.Omt.Service.Media
{
	public class Track : BaseMedia, ITrack
	{
		/// <summary>
		/// Protected so Podcast can use the same placeholder for blank folder names.
		/// </summary>
		protected const string Unknown = "Unknown";

		private const string VariousArtists = "Various Artists";

		public string Name { get; set; }

		public string Artist { get; set; }

		public string Album { get; set; }

		public string Genre { get; set; }

		public uint Number { get; set; }

		public Track(ITrack track) : base(track)
		{
			Name = track.Title;
			Artist = track.Artist;
			Album = track.Album;
			Genre = track.Genre;
			// A null track number from the source becomes 0.
			Number = track.TrackNumber ?? 0;
		}

		public Track(string fileName, long fileSize, DateTime fileDate, string path, TimeSpan duration, string name, string artist,
			string album, string genre, uint number, int? iTunesTrackId = null, bool isPartOfCompilation = false, bool isDrmProtected = false) : 
			base(fileName, fileSize, fileDate, path, duration, iTunesTrackId, isPartOfCompilation, isDrmProtected)
		{
			// A null name falls back to the file name.
			Name = name?.DefaultIfEmpty() ?? fileName;
			Artist = artist?.DefaultIfEmpty();
			Album = album?.DefaultIfEmpty();
			Genre = genre?.DefaultIfEmpty();
			Number = number;
		}

		/// <summary>
		/// File name, length, last write time, full path and duration come from the tagged file;
		/// the other base options keep their defaults.
		/// </summary>
		public Track(TagLib.File tagFile) : base(System.IO.Path.GetFileName(tagFile.Name), tagFile.Length, File.GetLastWriteTime(tagFile.Name), tagFile.Name, tagFile.Properties.Duration)
		{
			// A missing title tag falls back to the file name on disk.
			Name = tagFile.Tag.Title?.DefaultIfEmpty() ?? System.IO.Path.GetFileName(tagFile.Name);
			Artist = tagFile.GetArtist()?.DefaultIfEmpty();
			Album = tagFile.Tag.Album?.DefaultIfEmpty();
			Genre = tagFile.Tag.FirstGenre?.DefaultIfEmpty();
			Number = tagFile.Tag.Track;
		}

		/// <summary>
		/// Virtual so subclasses can take a different device data type; a missing MEDIA_TRACK entry
		/// gives an empty base path.
		/// </summary>
		protected virtual string GetDeviceBasePath(XmlDevice xmlDevice)
		{
			return xmlDevice.GetDataType("MEDIA_TRACK", TransferDirection.OutputFromUnit)?.Location.Path ?? String.Empty;
		}

		public override string GetDevicePath(XmlDevice xmlDevice)
		{
			string basePath = GetDeviceBasePath(xmlDevice);

			string artist = String.IsNullOrWhiteSpace(Artist) ? Unknown : Artist;
			string album = String.IsNullOrWhiteSpace(Album) ? Unknown : Album;

			// Compilation tracks always go under "Various Artists", even when an artist is set,
			// keeping the album in one folder.
			if (IsPartOfCompilation)
			{
				artist = VariousArtists;
			}

			artist = String.Join("_", artist.Split(System.IO.Path.GetInvalidFileNameChars()));
			album = String.Join("_", album.Split(System.IO.Path.GetInvalidFileNameChars()));
			string trackFileName = String.Join("_", FileName.Split(System.IO.Path.GetInvalidFileNameChars()));

			// For example, artist "AC/DC", a blank album and file "t.mp3" give base, "AC_DC",
			// "Unknown", "t.mp3".
			return System.IO.Path.Combine(basePath, artist, album, trackFileName);
		}

		string ITrack.Album
		{
			get
			{
				return Album;
			}
		}

		/// <summary>
		/// Never null through this view; an unknown number shows as 0.
		/// </summary>
		uint? ITrack.TrackNumber
		{
			get
			{
				return Number;
			}
		}

		string ITrack.Artist
		{
			get
			{
				return Artist;
			}
		}

		string ITrack.Genre
		{
			get
			{
				return Genre;
			}
		}

		/// <summary>
		/// The title shown for a track is its Name.
		/// </summary>
		public override String Title
		{
			get
			{
				return Name;
			}
		}
	}
}
