/*
 * Models an audiobook as a Track with extra book fields (title, author, narrator, disc numbering)
 * and maps it to a folder on a device. Each of the three constructors runs the base Track
 * constructor first. They then fill the book fields from explicit values, from TagLib tag data, or
 * from another IAudiobook. GetDevicePath gets the root folder declared for MEDIA_AUDIOBOOK uploads
 * in the device XML, then nests album, name and file name beneath it.
 */
namespace Dorleren.Omt.Service.Media
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using DeviceManagement.Mtp.Music;

    using DeviceXmlUtil;

    using Dorleren.Omt.Service.Utility;
    using Dorleren.Omt.Service.Util;

    using XmlDevice = DeviceXmlUtil.XmlDevice;

    public class AudioBook : Track, IAudiobook
    {
        [SuppressMessage("Design", "CA1054:Uri parameters should not be strings", Justification = "files won't be downloaded")]
        public AudioBook(string fileName, long fileSize, DateTime fileDate, string path, TimeSpan duration, string name, string artist, string album, string genre, uint number, string narrator, uint disc, uint numDiscs, int? iTunesTrackId = null, bool isDrmProtected = false)
            : base(fileName, fileSize, fileDate, path, duration, name, artist, album, genre, number, iTunesTrackId, false, isDrmProtected)
        {
            this.Title = name?.DefaultIfEmpty();
            this.Author = artist?.DefaultIfEmpty();
            this.Narrator = narrator?.DefaultIfEmpty();
            this.Disc = disc;
            this.NumDiscs = numDiscs;
        }

        public AudioBook(TagLib.File tagFile)
            : base(tagFile)
        {
            this.Title = tagFile.Tag.Title?.DefaultIfEmpty();
            this.Author = tagFile.GetArtist()?.DefaultIfEmpty();
            // The narrator comes from the tag's first composer, and the disc numbers come from the
            // tag's disc fields.
            this.Narrator = tagFile.Tag.FirstComposer?.DefaultIfEmpty();
            this.Disc = tagFile.Tag.Disc;
            this.NumDiscs = tagFile.Tag.DiscCount;
        }

        public AudioBook(IAudiobook audiobook)
            : base(audiobook)
        {
            this.Title = audiobook.Title;
            this.Author = audiobook.Artist;
            // An IAudiobook source gives no narrator or disc data here, so these reset to empty
            // and zero.
            this.Narrator = string.Empty;
            this.Disc = 0;
            this.NumDiscs = 0;
        }

        public string Title { get; set; }

        public string Author { get; set; }

        public string Narrator { get; set; }

        public uint Disc { get; set; }

        public uint NumDiscs { get; set; }

        protected override string GetDeviceBasePath(XmlDevice xmlDevice)
        {
            // An empty string results when the device lacks a MEDIA_AUDIOBOOK entry or has none
            // accepting InputToUnit transfers, so the combined path then starts at the album
            // folder.
            return xmlDevice.GetDataType("MEDIA_AUDIOBOOK", TransferDirection.InputToUnit)?.Location.Path ?? string.Empty;
        }

        public override string GetDevicePath(XmlDevice xmlDevice)
        {
            var basePath = this.GetDeviceBasePath(xmlDevice);
            var album = string.IsNullOrWhiteSpace(this.Album) ? Unknown : this.Album;
            var title = string.IsNullOrWhiteSpace(this.Name) ? Unknown : this.Name;
            var invalidChars = System.IO.Path.GetInvalidFileNameChars();
            // Each invalid file-name character becomes one underscore, e.g. album "A/B" gives
            // "A_B". A blank album or name falls back to Unknown first. FileName is already
            // lowercase from BaseMedia.
            album = string.Join("_", album.Split(invalidChars));
            title = string.Join("_", title.Split(invalidChars));
            var fileName = string.Join("_", this.FileName.Split(invalidChars));

            return System.IO.Path.Combine(basePath, album, title, fileName);
        }
    }
}
