/*
 * Describes one first-party DLC part: its part number, content data types, an optional download
 * and nested extra parts, and works out where its file goes on a device. Download properties
 * forward to a Downloadable that is built only when a URL was given, so without one they all read
 * null. GetDestinationPath first picks a subfolder based on the storage volume, then picks a file
 * name from the data type, the destination file name or the part number.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Util.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dorleren.Omt.Service.Dlc
{
   public class FirstPartyDlcContent : IDlcContent, IDownloadable
   {
      private readonly Downloadable m_downloadable;
      private readonly List<string> m_dataTypes;
      private readonly string m_partNumber;
      private readonly string m_destinationFileName;
      private readonly FirstPartyDlcContent[] m_additionalContent;

      public string PartNumber => m_partNumber;
      public string DownloadKey => m_downloadable?.DownloadKey;
      public IUpdateKey AssociatedUpdateKey => m_downloadable?.AssociatedUpdateKey;
      public IDownloadHosts DownloadHosts => m_downloadable?.DownloadHosts;
      public Uri DeliverablePathAndQuery => m_downloadable?.DeliverablePathAndQuery;
      public Uri ManifestUrl => m_downloadable?.ManifestUrl;
      public long? Size => m_downloadable?.Size;
      public string Md5 => m_downloadable?.Md5;
      public string DeliverableMd5 => m_downloadable?.DeliverableMd5;
      public IReadOnlyList<string> DataTypes => m_dataTypes.AsReadOnly();
      public FirstPartyDlcContent[] AdditionalContent => m_additionalContent;

      public FirstPartyDlcContent(string partNumber, Uri downloadUrl, long? sizeInBytes, string md5, IEnumerable<string> dataTypes, string destinationFileName, FirstPartyDlcContent[] additionalContent = null)
      {
         // A blank part number is rejected because it feeds both the update key and the last
         // fallback for the file name.
         if (string.IsNullOrWhiteSpace(partNumber))
         {
            throw new ArgumentException("partNumber can not be empty");
         }

         m_partNumber = partNumber;

         if (downloadUrl != null)
         {
            // The update key is built from the GeneralDlc type and the part number, unlike
            // DlcUpdate's random key.
            m_downloadable = Downloadable.Create(new UpdateKey(UpdateType.GeneralDlc, partNumber), downloadUrl.AbsoluteUri, md5, sizeInBytes);
         }

         m_dataTypes = dataTypes?.ToList() ?? new List<string>();
         m_destinationFileName = destinationFileName;

         // additionalContent are additional first party downloadables that can be appended to the end of a
         // DLC transfer, sort of like firmware extras, associated with a third party package.
         m_additionalContent = additionalContent ?? new FirstPartyDlcContent[0];
      }

      /// <summary>
      /// Builds a relative path with PathUtil.SafeCombine from a subfolder and a file name; a null
      /// data type returns an empty string.
      /// </summary>
      public string GetDestinationPath(IDevice device, DeviceDataType dataType, StorageLocation volume)
      {
         if (dataType == null)
         {
            return string.Empty;
         }

         // on the SD card the DTLX entry path (the data type's external path) is preferred when present.
         var pSubFolder = volume == StorageLocation.Sd ? (dataType.DtlxFilePath ?? dataType.FilePath) : dataType.FilePath;
         // Null paths become empty, so the combine below never receives null.
         pSubFolder = pSubFolder ?? string.Empty;

         // Data types the device reports as PROM types, plus the two named supplemental map types,
         // always use the data type's own file base and extension and ignore the part number and
         // destination file name.
         if (device.GetPromDataTypes().Any(x => x.Name == dataType.Name) ||
             dataType.Name == "SupplementalMaps" ||
             dataType.Name == "SupplementalMaps1")
         {
            return Path.ChangeExtension(PathUtil.SafeCombine(pSubFolder, dataType.FileBase), dataType.FileExtension);
         }

         // Otherwise the file base is used if set, then the destination file name as given, then
         // the part number; for example, part number ABC-1 with extension .img gives ABC-1.img.
         var pFileName = !string.IsNullOrEmpty(dataType.FileBase) ? Path.ChangeExtension(dataType.FileBase, dataType.FileExtension) : (m_destinationFileName ?? Path.ChangeExtension(m_partNumber, dataType.FileExtension));
         return PathUtil.SafeCombine(pSubFolder, pFileName);
      }
   }
}
