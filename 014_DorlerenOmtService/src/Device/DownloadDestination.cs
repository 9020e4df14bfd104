using System;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Wrapper class to contain a DownloadDestination for use by the DownloadService
    /// Primarily used to pair an IDownloadable with a destination.
    /// Mapped to Destinations in the DownloadService enabling association of a Download to a Device
    /// </summary>
    public class DownloadDestination : IDownloadable
    {
        /// <summary>
        /// The downloadable (update) to pair with a destination
        /// </summary>
        private readonly IDownloadable m_downloadable;

        /// <summary>
        /// The volume (storage location on a device) used to determine the destination
        /// </summary>
        private readonly StorageLocation m_destinationVolume;

        /// <summary>
        /// The path the downloadable should be downloaded to, relative to the destination volume
        /// </summary>
        private readonly string m_destinationPath;

        /// <inheritdoc />
        public string DownloadKey => m_downloadable.DownloadKey;

        /// <inheritdoc />
        public IUpdateKey AssociatedUpdateKey => m_downloadable.AssociatedUpdateKey;

        /// <inheritdoc />
        public IDownloadHosts DownloadHosts => m_downloadable.DownloadHosts;

        /// <inheritdoc />
        public Uri DeliverablePathAndQuery => m_downloadable.DeliverablePathAndQuery;

        /// <inheritdoc />
        public Uri ManifestUrl => null;

        /// <inheritdoc />
        public long? Size => m_downloadable.Size;

        /// <inheritdoc />
        public string DeliverableMd5 => m_downloadable.DeliverableMd5;

        /// <summary>
        /// The volume (storage location on a device) used to determine the destination
        /// </summary>
        public StorageLocation DestinationVolume => m_destinationVolume;

        /// <summary>
        /// The path the downloadable should be downloaded to, relative to the destination volume
        /// </summary>
        public string DestinationPath => m_destinationPath;

        /// <summary>
        /// Creates a downloadable to destination mapping
        /// </summary>
        /// <param name="downloadable">The IDownloadable (update) to download</param>
        /// <param name="destinationVolume">The destination volume to download to (device)</param>
        /// <param name="destinationPath">The path within the destination volume to download to. use @"\" for the root of the volume.</param>
        public DownloadDestination(IDownloadable downloadable, StorageLocation destinationVolume, string destinationPath)
        {
            // The download itself is required; a null destination volume is not rejected here.
            if (downloadable == null)
            {
                throw new ArgumentNullException(nameof(downloadable));
            }

            // A path is always required; the root of the volume must be given as a backslash, not
            // as an empty string.
            if (string.IsNullOrWhiteSpace(destinationPath))
            {
                throw new ArgumentException("destinationPath can not be empty");
            }

            m_downloadable = downloadable;
            m_destinationVolume = destinationVolume;
            m_destinationPath = destinationPath;
        }
    }
}
