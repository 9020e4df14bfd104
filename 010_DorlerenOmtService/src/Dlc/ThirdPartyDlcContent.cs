using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Util.IO;
using System.IO;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// Represents content for installing a third party DLC
    /// </summary>
    public class ThirdPartyDlcContent : IDlcContent, IDownloadable
    {
        private readonly Downloadable m_downloadable;
        private readonly List<string> m_dataTypes;
        private readonly string m_downloadKey;

        /// <summary>
        /// Gets the download key
        /// </summary>
        public string DownloadKey
        {
            get { return m_downloadKey; }
        }

        /// <summary>
        /// gets the associated update key for the deliverable
        /// </summary>
        public IUpdateKey AssociatedUpdateKey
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
        /// gets a list of data types included in the DLC
        /// </summary>
        public IReadOnlyList<string> DataTypes
        {
            get
            {
                // Returns null rather than an empty list when no data types were given, so callers
                // must check for null.
                return m_dataTypes != null
                    ? m_dataTypes.AsReadOnly()
                    : (IReadOnlyList<string>)null;
            }
        }

        /// <summary>
        /// Inserts a base file component between fileName and extension
        /// </summary>
        /// <returns>The file name with base file component and original extension</returns>
        private static string AddFileBaseComponent(string fileName, string component, string extension)
        {
            // Each part is added only when it is not blank. For example ("a.bin", "base", "dat")
            // gives "a-base.dat", and (empty, "base", "dat") gives "base.dat".
            var sb = new StringBuilder();
            if (!String.IsNullOrWhiteSpace(fileName))
                sb.Append(Path.GetFileNameWithoutExtension(fileName));

            // The hyphen goes in only when both a name part and a component exist, so no result
            // begins with a hyphen.
            if (sb.Length > 0 && !String.IsNullOrWhiteSpace(component))
                sb.Append("-");

            if (!String.IsNullOrWhiteSpace(component))
                sb.Append(component);

            if (!String.IsNullOrWhiteSpace(extension))
                sb.Append(".").Append(extension);

            return sb.ToString();
        }

        /// <summary>
        /// Determines wether or not the given filename is valid and 
        /// will not cause path issues
        /// </summary>
        private static bool IsValidFileName(string fileName)
        {
            // A name like ".dat" has an empty name part and is rejected here.
            if (String.IsNullOrWhiteSpace(Path.GetFileNameWithoutExtension(fileName)))
                return false;

            // Path.HasExtension will detect invalid filename chars
            return Path.HasExtension(fileName);
        }

        /// <summary>
        /// Creates content for a DLC download
        /// </summary>
        /// Parameters must conform as specified in EP 81552:
        ///   downloadKey must not be empty
        ///   downloadUrl must not be null
        ///   hosts must contain a primary host
        ///   all hosts must have a value
        /// <param name="downloadKey">A unique key for the download</param>
        /// <param name="downloadUrl">The download url</param>
        /// <param name="sizeInBytes">The size in bytes or null if unknown</param>
        /// <param name="md5">The md5 of the file or null if unknown</param>
        /// <param name="dataTypes">The data types associated with the DLC or null</param>
        public ThirdPartyDlcContent(
            string downloadKey,
            Uri downloadUrl,
            long? sizeInBytes,
            string md5,
            IEnumerable<string> dataTypes)
        {
            // Only the download key and url are checked here. Size, md5 and data types may be
            // null.
            if (String.IsNullOrWhiteSpace(downloadKey))
                throw new ArgumentException("downloadKey can not be empty");
            if (downloadUrl == null)
                throw new ArgumentNullException(nameof(downloadUrl));

            // The download key doubles as the update key, so every third party download is keyed
            // as general DLC by its own key.
            m_downloadable = Downloadable.Create(
                new UpdateKey(UpdateType.GeneralDlc, downloadKey),
                downloadUrl.AbsoluteUri,
                md5,
                sizeInBytes);

            // The data types are copied, so later changes to the caller's sequence do not affect
            // this object.
            m_dataTypes = (dataTypes != null)
                ? dataTypes.ToList()
                : null;
            m_downloadKey = downloadKey;
        }

        /// <summary>
        /// Gets the path to save the content
        /// </summary>
        /// <param name="device">The device the content is intended for</param>
        /// <param name="dataType">The data type to get the destination for</param>
        /// <param name="volume">The volume type (internal memory or the SD card)</param>
        public string GetDestinationPath(IDevice device, DeviceDataType dataType, StorageLocation volume)
        {
            // Returns null instead of throwing when the device or data type is missing.
            if (device == null || dataType == null)
                return null;

            // Off internal memory the card path is preferred, falling back to the normal file
            // path. Internal memory always uses the normal file path.
            string destination = (volume != StorageLocation.Internal)
                ? dataType.DtlxFilePath ?? dataType.FilePath
                : dataType.FilePath;

            // A missing path becomes empty, so the result is then just the file name.
            destination = destination ?? string.Empty;

            string destinationFile = string.Empty;
            // Give the download a base file component which needs to be unique for
            // each DLC deliverable/product in order to enable download experience queries
            destinationFile = AddFileBaseComponent(
                destinationFile,
                dataType.FileBase,
                dataType.FileExtension);

            var promDataTypes = device.GetPromDataTypes();
            // For data types the device lists as prom types, and for the two supplemental map
            // names, the file name is only the base component and extension, with no download key.
            if (promDataTypes.Any(x => x.Name == dataType.Name) ||
                dataType.Name == "SupplementalMaps" ||
                dataType.Name == "SupplementalMaps1")
            {
                return PathUtil.SafeCombine(destination, destinationFile);
            }

            // Otherwise the download key is appended as well. With an empty base "x" and extension
            // "img" this gives "x.img", then "x-key1.img" for key "key1", because the first
            // extension is dropped before appending.
            destinationFile = AddFileBaseComponent(
               destinationFile,
               DownloadKey,
               dataType.FileExtension);

            // A blank or extensionless name, for example when both base and extension are blank,
            // is replaced by a random name so a file can still be written.
            if (!IsValidFileName(destinationFile))
            {
                destinationFile = Path.GetRandomFileName();
            }

            return PathUtil.SafeCombine(destination, destinationFile);
        }
    }
}
