using System;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map.Transform
{
    /// <summary>
    /// A modification of an <see cref="IAdditionalContent"/>. Overrides <see cref="BuildFileName(IDevice,bool)"/>
    /// </summary>
    public class AdditionalContentTransform : IAdditionalContent
    {
        /// <summary>
        /// Every member except BuildFileName passes through to this wrapped content.
        /// </summary>
        private readonly IAdditionalContent m_content;
        /// <summary>
        /// Checked to be non-blank by the factory, so BuildFileName always has a name to return.
        /// </summary>
        private readonly string m_fileName;

        /// <summary>
        /// See <see cref="IAdditionalContent.Locale"/>
        /// </summary>
        public string Locale { get { return m_content.Locale; } }

        /// <summary>
        /// See <see cref="IAdditionalContent.PartNumber"/>
        /// </summary>
        public string PartNumber { get { return m_content.PartNumber; } }

        /// <summary>
        /// See <see cref="IAdditionalContent.IsReinstallOnly"/>
        /// </summary>
        public bool IsReinstallOnly { get { return m_content.IsReinstallOnly; } }

        /// <summary>
        /// See <see cref="IAdditionalContent.ContentType"/>
        /// </summary>
        public string ContentType { get { return m_content.ContentType; } }

        /// <summary>
        /// See <see cref="Dorleren.Omt.Service.Download.IDownloadable.DownloadKey"/>
        /// </summary>
        public string DownloadKey { get { return m_content.DownloadKey; } }

        /// <summary>
        /// See <see cref="IReinstallActionableContent.AssociatedUpdateKey"/>
        /// </summary>
        public IUpdateKey AssociatedUpdateKey { get { return m_content.AssociatedUpdateKey; } }

        /// <summary>
        /// See <see cref="Dorleren.Omt.Service.Download.IDownloadable.DownloadHosts"/>
        /// </summary>
        public IDownloadHosts DownloadHosts { get{ return m_content.DownloadHosts;} }

        /// <summary>
        /// See <see cref="Dorleren.Omt.Service.Download.IDownloadable.RelativeUrl"/>
        /// </summary>
        public Uri RelativeUrl { get{ return m_content.DeliverablePathAndQuery;} }

        /// <summary>
        /// See <see cref="Dorleren.Omt.Service.Download.IDownloadable.DeliverablePathAndQuery"/>
        /// </summary>
        public Uri DeliverablePathAndQuery { get{ return m_content.DeliverablePathAndQuery;} }

        /// <summary>
        /// See <see cref="Dorleren.Omt.Service.Download.IDownloadable.ManifestUrl"/>
        /// </summary>
        public Uri ManifestUrl { get{ return m_content.ManifestUrl;} }

        /// <summary>
        /// See <see cref="Dorleren.Omt.Service.Download.IDownloadable.Size"/>
        /// </summary>
        public long? Size { get { return m_content.Size; } }

        /// <summary>
        /// See <see cref="Dorleren.Omt.Service.Download.IDownloadable.Md5"/>
        /// </summary>
        public string Md5 { get { return m_content.DeliverableMd5; } }

        /// <summary>
        /// See <see cref="Dorleren.Omt.Service.Download.IDownloadable.DeliverableMd5"/>
        /// </summary>
        public string DeliverableMd5 { get { return m_content.DeliverableMd5; } }

        /// <summary>
        /// Create a new <see cref="IAdditionalContent"/> that downloads to a different file name.
        /// </summary>
        /// <param name="content">Additional content object</param>
        /// <param name="fileName">New filename to use when downloading</param>
        /// <returns>A new additional content which uses <see cref="fileName"/> instead for <see cref="BuildFileName"/></returns>
        public static AdditionalContentTransform TransformAdditionsFileName(IAdditionalContent content, string fileName)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            // Empty and whitespace-only names are rejected so the download always has a usable
            // file name.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentException("fileName cannot be blank.");
            }
            return new AdditionalContentTransform(content, fileName);
        }

        private AdditionalContentTransform(IAdditionalContent content, string fileName)
        {
            m_content = content;
            m_fileName = fileName;
        }

        /// <summary>
        /// Build a file name for a given urltype given a device. This method is spec'ed to a function, so it may never
        /// fail. Ie, always return a valid file name
        /// </summary>
        /// <param name="device">Device instance</param>
        /// <param name="forceUseUrlFilename">Use the city name off the url. Useful when changing cities, where the region
        /// doesn't have access, necessarily, to the city name.</param>
        /// <returns>A file name for use in downloading</returns>
        public string BuildFileName(IDevice device, bool forceUseUrlFilename = false)
        {
            // Ignores the device and the URL flag and always returns the fixed name, so the call
            // cannot fail.
            return m_fileName;
        }
    }
}
