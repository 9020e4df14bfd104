using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;

using System;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    ///     Data container used to encapsulate and represent a ready-to-download file
    ///     together with specific settings about its destination.
    /// </summary>
    /// <remarks>
    ///     This class implements the <see cref="IDownloadable"/> interface and wraps up
    ///     an existing type so that additional download-specific properties can be added.
    ///     Note that the methods and properties of the wrapped type will simply be passed
    ///     to the underlying instance.
    /// </remarks>
    public class DownloadDestination : IDownloadable
    {
        /// <summary>
        /// Forwarded members read through to this instance on every access, so later changes to it
        /// show up here. ManifestUrl is not forwarded and always returns null.
        /// </summary>
        private readonly IDownloadable m_downloadable;
        private readonly StorageLocation m_destinationVolume;
        private readonly string m_destinationPath;

        /// <see cref="IDownloadable.DownloadKey"/>
        public string DownloadKey => m_downloadable.DownloadKey;

        /// <see cref="IDownloadable.AssociatedUpdateKey"/>
        public IUpdateKey AssociatedUpdateKey => m_downloadable.AssociatedUpdateKey;

        /// <see cref="IDownloadable.DownloadHosts"/>
        public IDownloadHosts DownloadHosts => m_downloadable.DownloadHosts;

        /// <see cref="IDownloadable.DeliverablePathAndQuery"/>
        public Uri DeliverablePathAndQuery => m_downloadable.DeliverablePathAndQuery;

        /// <see cref="IDownloadable.ManifestUrl"/>
        public Uri ManifestUrl => null;

        ///<see cref="IDownloadable.Size"/>
        public long? Size => m_downloadable.Size;

        ///<see cref="IDownloadable.DeliverableMd5"/>
        public string DeliverableMd5 => m_downloadable.DeliverableMd5;

        /// <summary>
        ///     The volume on the target where the data is to end up.
        /// </summary>
        public StorageLocation DestinationVolume => m_destinationVolume;

        /// <summary>
        ///     The path on the target where the data is to end up.
        /// </summary>
        public string DestinationPath => m_destinationPath;

        /// <summary>
        ///     Constructs an instance of <see cref="DownloadDestination"/>.
        /// </summary>
        /// <param name="downloadable">
        ///     The object implementing the <see cref="IDownloadable"/> interface
        ///     that this class will wrap up to provide destination file settings.
        /// </param>
        /// <param name="destinationVolume">
        ///     The <see cref="StorageLocation"/> of the device in which the file will be downloaded.
        /// </param>
        /// <param name="destinationPath">
        ///     The path in which the file will be downloaded on the <see cref="StorageLocation"/> specified.
        /// </param>
        public DownloadDestination(IDownloadable downloadable, StorageLocation destinationVolume, string destinationPath)
        {
            // The wrapped instance is required because every forwarded member dereferences it.
            if (downloadable == null)
            {
                throw new ArgumentNullException(nameof(downloadable));
            }

            // Null, empty or whitespace paths throw ArgumentException; destinationVolume is not
            // validated.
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
