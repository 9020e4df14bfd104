/*
 * Describes one piece of downloadable content by part number and works out where its file goes on
 * a device. When built with a URL, it wraps a Downloadable keyed to a general DLC update, and
 * every download property forwards to it. Those properties are null when no URL was given or the
 * URL was rejected. Data types and additional content are never null, because missing inputs
 * become empty collections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Util.IO;

namespace Dorleren.Omt.Service.Dlc
{
    public class FirstPartyDlcContent : IDlcContent, IDownloadable
    {
        private readonly Downloadable m_downloadable;
        private readonly List<string> m_dataTypes;
        private readonly string m_partNumber;
        private readonly string m_destinationFileName;
        private readonly FirstPartyDlcContent[] m_additionalContent;

        public string PartNumber
        {
            get { return m_partNumber; }
        }

        public string DownloadKey => m_downloadable?.DownloadKey;
        public IUpdateKey AssociatedUpdateKey => m_downloadable?.AssociatedUpdateKey;
        public IDownloadHosts DownloadHosts => m_downloadable?.DownloadHosts;
        public Uri DeliverablePathAndQuery => m_downloadable?.DeliverablePathAndQuery;
        public Uri ManifestUrl => m_downloadable?.ManifestUrl;
        public long? Size => m_downloadable?.Size;
        public string Md5 => m_downloadable?.Md5;
        [Obsolete("Use Md5 instead.", false)]
        public string DeliverableMd5 => m_downloadable?.DeliverableMd5;
        public IReadOnlyList<string> DataTypes => m_dataTypes.AsReadOnly();
        public FirstPartyDlcContent[] AdditionalContent => m_additionalContent;

        public FirstPartyDlcContent(
            string partNumber,
            Uri downloadUrl, 
            long? sizeInBytes, 
            string md5, 
            IEnumerable<string> dataTypes, 
            string destinationFileName,
            FirstPartyDlcContent[] additionalContent=null)
        {
            if (String.IsNullOrWhiteSpace(partNumber))
            {
                throw new ArgumentException("partNumber can not be empty");
            }
            m_partNumber = partNumber;

            if (downloadUrl != null)
            {
                // Downloadable.Create returns null for a URL that is not a well-formed absolute
                // one, which leaves every forwarded download property null.
                m_downloadable = Downloadable.Create(new UpdateKey(UpdateType.GeneralDlc, partNumber), downloadUrl.AbsoluteUri, md5, sizeInBytes);
            }

            m_dataTypes = dataTypes?.ToList() ?? new List<string>();
            
            m_destinationFileName = destinationFileName;

            m_additionalContent = additionalContent ?? new FirstPartyDlcContent[0];
        } 

        public string GetDestinationPath(IDevice device, DeviceDataType dataType, StorageLocation volume)
        {
            if (dataType == null)
            {
                return string.Empty;
            }

            // Internal storage uses FilePath. Any other volume prefers DtlxFilePath and falls back
            // to FilePath, and a missing path becomes empty.
            var baseDestinationPath = (volume == StorageLocation.Internal ? dataType.FilePath : dataType.DtlxFilePath ?? dataType.FilePath) ?? string.Empty;

            // The device's PROM data types and the two supplemental map names keep the data type's
            // own base name, so their file name ignores the part number.
            if (device.GetPromDataTypes().Any(x => x.Name == dataType.Name) || dataType.Name == "SupplementalMaps" || dataType.Name == "SupplementalMaps1")
            {
                return Path.ChangeExtension(PathUtil.SafeCombine(baseDestinationPath, dataType.FileBase), dataType.FileExtension);
            }

            // Otherwise an explicit destination name wins. Failing that, the part number takes the
            // data type's extension, so part number P1 with extension img gives P1.img.
            string destinationFileName = m_destinationFileName ?? Path.ChangeExtension(m_partNumber, dataType.FileExtension);

            return PathUtil.SafeCombine(baseDestinationPath, destinationFileName);
        }
    }
}
