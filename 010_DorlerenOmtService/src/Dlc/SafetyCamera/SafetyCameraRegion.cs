using System;
using System.Collections.Generic;
using System.Linq;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;
using System.IO;
using Dorleren.Omt.Util.IO;

namespace Dorleren.Omt.Service.Dlc.SafetyCamera
{
    /// <summary>
    /// Represents a single region to update that is contained within <see cref="SafetyCameraUpdate"/>
    /// </summary>
    public class SafetyCameraRegion : Service.Dlc.IDlcContent, IDownloadable
    {
        /// <summary>
        /// Delegates the download details to the wrapped downloadable and adds the region, part
        /// number and reinstall state.
        /// </summary>
        private readonly IDownloadable m_downloadable;
        private readonly string m_partNumber;
        private readonly int m_regionId;
        private readonly bool m_isReinstall;
        private readonly List<string> m_dataTypes;
        private readonly string m_downloadPartNumber;

        /// <summary>
        /// Gets the unique key for the downloadable item pertaining to <see cref="Update.IUpdateKey.DownloadKey"/>
        /// </summary>
        public string DownloadKey
        {
            get { return m_downloadable.DownloadKey; }
        }
        
        /// <summary>
        /// gets the associated update key for the deliverable
        /// </summary>
        public Dorleren.Omt.Service.Update.IUpdateKey AssociatedUpdateKey
        {
            get { return m_downloadable.AssociatedUpdateKey; }
        }

        /// <summary>
        /// Gets the download hosts for the deliverables
        /// </summary>
        public IDownloadHosts DownloadHosts
        {
            get { return m_downloadable.DownloadHosts; }
        }

        /// <summary>
        /// Relative url from download host for starting the download
        /// </summary>
        public Uri DeliverablePathAndQuery
        {
            get { return m_downloadable.DeliverablePathAndQuery; }
        }

        /// <summary>
        /// Url for the downloadables manifest
        /// </summary>
        public Uri ManifestUrl
        {
            get { return m_downloadable.ManifestUrl; }
        }

        /// <summary>
        /// Size in bytes of the downloadable
        /// </summary>
        public long? Size
        {
            get { return m_downloadable.Size; }
        }

        /// <summary>
        /// Md5 of the downloadable
        /// </summary>
        public string DeliverableMd5
        {
            get { return m_downloadable.DeliverableMd5; }
        }

        /// <summary>
        /// Gets whether or not this region update is a reinstall
        /// </summary>
        public bool IsReinstall
        {
            get { return m_isReinstall; }
        }
        
        /// <summary>
        /// Gets the part number associated with this region
        /// </summary>
        public string PartNumber
        {
            get { return m_partNumber; }
        }

        /// <summary>
        /// gets a list of data types included in the DLC
        /// </summary>
        public IReadOnlyList<string> DataTypes
        {
            // Never null, because the constructor always creates the list.
            get { return m_dataTypes.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the download part number for the cust.info download which will install the safety camera
        /// </summary>
        public string DownloadPartNumber
        {
            get { return m_downloadPartNumber; }
        }

        /// <summary>
        /// Numeric id of the region.
        /// </summary>
        public int RegionId
        {
            get { return m_regionId; }
        }

        /// <summary>
        /// Constructs a SafetyCameraRegion object
        /// </summary>
        public SafetyCameraRegion(IDownloadable downloadable, string partNumber, int regionId, IEnumerable<string> deviceNodes, bool isReinstall, string downloadPartNumber)
        {
            // Only the downloadable is required. The part number and other strings may be null.
            if (downloadable == null)
                throw new ArgumentNullException(nameof(downloadable));

            m_downloadable = downloadable;
            m_partNumber = partNumber;
            m_regionId = regionId;
            m_isReinstall = isReinstall;
            m_downloadPartNumber = downloadPartNumber;
            m_dataTypes = new List<string>();

            // Null device nodes leave an empty data type list.
            if(deviceNodes != null)
                m_dataTypes.AddRange(deviceNodes);
        }

        /// <summary>
        /// Converts this regionupdate into a reinstall
        /// </summary>
        public SafetyCameraRegion AsReinstall() => new SafetyCameraRegion(m_downloadable, this.PartNumber, this.RegionId, this.DataTypes, true, m_downloadPartNumber);

        /// <summary>
        /// Gets the path to save the content
        /// </summary>
        /// <param name="device">The device the content is intended for</param>
        /// <param name="dataType">The data type to get the destination for</param>
        /// <param name="volume">The volume type (internal memory or the SD card)</param>
        public string GetDestinationPath(IDevice device, DeviceDataType dataType, StorageLocation volume)
        {
            // Unlike the third party version, a null device or data type is not checked for here.
            var destination = (volume != StorageLocation.Internal)
                ? dataType.DtlxFilePath ?? dataType.FilePath
                : dataType.FilePath;

            // The file is named after the part number with the data type's extension. For example
            // "010-1234" with "gpi" gives "010-1234.gpi".
            string destinationFileName = Path.ChangeExtension(this.PartNumber, dataType.FileExtension);

            // Safety Camera installations require a specific file name
            destination = PathUtil.SafeCombine(destination, destinationFileName);

            return destination;
        }
    }
}
