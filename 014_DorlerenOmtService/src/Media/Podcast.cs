/*
 * Podcast episode: a track that also carries a date and a description and is stored on the device
 * under the MEDIA_PODCAST folder as album, then episode name, then file name. It can be built from
 * explicit values, a TagLib file or another IPodcast.
 */
using DeviceManagement.Mtp.Music;
using DeviceXmlUtil;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Service.Utility;
using System;
using System.IO;

namespace Dorleren.Omt.Service.Media
{
    public class Podcast : Track, IPodcast
    {
		/// <summary>
		/// The base call always passes false for isPartOfCompilation, so a podcast is never treated
		/// as a compilation.
		/// </summary>
		public Podcast(string fileName, long fileSize, DateTime fileDate, string path, TimeSpan duration, string name, String artist,
			String album, String genre, uint number, DateTime podcastDate, string description, int? iTunesTrackId = null, bool isDrmProtected = false) :
			base(fileName, fileSize, fileDate, path, duration, name, artist, album, genre, number, iTunesTrackId, false, isDrmProtected)
		{
			Date = podcastDate;
			Description = description?.DefaultIfEmpty();
		}

        public Podcast(TagLib.File tagFile)
            : base(tagFile)
        {
            // The date comes from the file's last write time on disk, not from a tag.
            Date = File.GetLastWriteTime(tagFile.Name);
            Description = tagFile.Tag.Comment?.DefaultIfEmpty();
        }

        public Podcast(IPodcast podcast) : base(podcast)
        {
            // A missing file date becomes DateTime.MinValue, and the description is always empty
            // for copies.
            Date = podcast.FileDate ?? DateTime.MinValue;
            Description = String.Empty;
        }

		public DateTime Date { get; set; }
        public string Description { get; set; }

		protected override string GetDeviceBasePath(XmlDevice xmlDevice)
		{
			return xmlDevice.GetDataType("MEDIA_PODCAST", TransferDirection.OutputFromUnit)?.Location.Path ?? String.Empty;
		}

		public override string GetDevicePath(XmlDevice xmlDevice)
		{
			string basePath = GetDeviceBasePath(xmlDevice);

			// A blank album or name falls back to "Unknown".
			string album = String.IsNullOrWhiteSpace(Album) ? Unknown : Album;
			string name = String.IsNullOrWhiteSpace(Name) ? Unknown : Name;

			// Each invalid file-name character becomes an underscore, e.g. "News/Daily" becomes
			// "News_Daily".
			album = String.Join("_", album.Split(System.IO.Path.GetInvalidFileNameChars()));
			name = String.Join("_", name.Split(System.IO.Path.GetInvalidFileNameChars()));
            string trackFileName = String.Join("_", FileName.Split(System.IO.Path.GetInvalidFileNameChars()));

			// Result is base path, then album, then episode name, then the cleaned file name.
			return System.IO.Path.Combine(basePath, album, name, trackFileName);
		}
	}
}
