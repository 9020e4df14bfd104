using System;
using System.Collections.Generic;
using System.IO;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Util.IO;
using Dorleren.Omt.Util.Net;

namespace Dorleren.Omt.Service.Dlc.SafetyCamera
{
    /// <summary>
    /// A region of the safety camera. Does not contain any download information for devices.
    /// </summary>
    public class SafetyCameraRegion : IDlcContent, IDownloadable
    {
        /// <summary>
        /// Every download-related member forwards to this wrapped object, so the region only adds
        /// part number, region, reinstall flag and data types on top of it.
        /// </summary>
        private readonly IDownloadable m_downloadable;
        private readonly string m_partNumber;
        private readonly int m_regionId;
        private readonly bool m_isReinstall;
        private readonly List<string> m_dataTypes;
        private readonly string m_downloadPartNumber;

        /// <inheritdoc />
        public string DownloadKey => m_downloadable.DownloadKey;

        /// <inheritdoc />
        public IUpdateKey AssociatedUpdateKey => m_downloadable.AssociatedUpdateKey;

        /// <inheritdoc />
        public IDownloadHosts DownloadHosts => m_downloadable.DownloadHosts;

        /// <inheritdoc />
        public Uri DeliverablePathAndQuery => m_downloadable.DeliverablePathAndQuery;

        /// <inheritdoc />
        public Uri ManifestUrl => m_downloadable.ManifestUrl;

        /// <inheritdoc />
        public long? Size => m_downloadable.Size;
        
        /// <inheritdoc />
        public string DeliverableMd5 => m_downloadable.DeliverableMd5;

        /// <inheritdoc />
        public bool IsReinstall => m_isReinstall;

        /// <inheritdoc />
        public string PartNumber => m_partNumber;

        /// <inheritdoc />
        public IReadOnlyList<string> DataTypes => m_dataTypes.AsReadOnly();
        
        /// <inheritdoc/>
        public string DownloadPartNumber => m_downloadPartNumber;

        /// <summary>
        /// Region ID.
        /// </summary>
        public int RegionId => m_regionId;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="downloadable">Downloadable information for the safety camera.</param>
        /// <param name="partNumber">PartNumber</param>
        /// <param name="regionId">The region ID.</param>
        /// <param name="deviceNodes">Deivce nodes.</param>
        /// <param name="isReinstall">Whether this is a reinstall.</param>
        /// <param name="downloadPartNumber">Should be set to empty for all regions.</param>
        public SafetyCameraRegion(IDownloadable downloadable, string partNumber, int regionId,
            IEnumerable<string> deviceNodes, bool isReinstall, string downloadPartNumber)
        {
            // Only the downloadable is required; a null part number, download part number or node
            // list is accepted as given.
            if (downloadable == null) throw new ArgumentNullException(nameof(downloadable));
            m_downloadable = downloadable;
            m_partNumber = partNumber;
            m_regionId = regionId;
            m_isReinstall = isReinstall;
            m_downloadPartNumber = downloadPartNumber;
            // The node list is copied, so later changes to the caller's sequence do not reach
            // DataTypes; a null list leaves it empty.
            m_dataTypes = new List<string>();

            if (deviceNodes != null)
            {
                m_dataTypes.AddRange(deviceNodes);
            }
        }

        /// <summary>
        /// Returns this region, but as a reinstall.
        /// </summary>
        /// <returns>A new <see cref="SafetyCameraRegion"/>.</returns>
        public SafetyCameraRegion AsReinstall()
        {
            // Builds a new instance that shares the same downloadable and copies the data types;
            // this instance keeps its own reinstall flag.
            return new SafetyCameraRegion(m_downloadable, PartNumber, RegionId, DataTypes, true, m_downloadPartNumber);
        }

        /// <inheritdoc />
        public string GetDestinationPath(IDevice device, DeviceDataType dataType, StorageLocation volume)
        {
            string relativeDestinationDirectory;

            // Only the Volume location prefers the DTLX path, falling back to FilePath when it is
            // null; every other location always uses FilePath.
            if (volume == StorageLocation.Volume)
            {
                relativeDestinationDirectory = dataType.DtlxFilePath ?? dataType.FilePath;
            }
            else
            {
                relativeDestinationDirectory = dataType.FilePath;
            }

            // The file is named after the part number with the data type's extension, so every
            // region with the same part number maps to the same file name.
            string filename = Path.ChangeExtension(PartNumber, dataType.FileExtension);

            return PathUtil.SafeCombine(relativeDestinationDirectory, filename);
        }
    }
}
