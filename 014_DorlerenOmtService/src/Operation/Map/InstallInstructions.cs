/*
 * Holds the plan for installing a map and its additional content, and turns downloaded files into
 * install items. The constructor fixes the map path and volume, the internal and SD content lists
 * and the internal and SD removal lists as read-only lists. GetAdditionInstallables later matches
 * each downloaded file against those content lists by download key. It then uses the device
 * description to work out a target path and volume. Files that cannot be matched or placed are
 * logged and dropped, and the rest of the batch goes on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Util;
using DeviceXmlUtil;
using NLog;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class InstallInstructions : IInstallInstructions
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Device description used to look up data types and to build destination file names; it is
        /// non-null once construction succeeds.
        /// </summary>
        private readonly XmlDevice _xmlDevice;

        public string MapPath { get; }

        public StorageLocation MapVolume { get; }

        public IReadOnlyList<IAdditionalContent> InternalContent { get; }

        public IReadOnlyList<IAdditionalContent> SdContent { get; }

        public IReadOnlyList<string> InternalFilesToRemove { get; }

        public IReadOnlyList<string> SdFilesToRemove { get; }

        public InstallInstructions(XmlDevice xmlDevice,
                                   string mapInstallPath, StorageLocation mapVolume,
                                   IEnumerable<IAdditionalContent> internalContent, IEnumerable<IAdditionalContent> sdContent,
                                   IEnumerable<string> internalFilesToRemove, IEnumerable<string> sdFilesToRemove)
        {
            // Only the map path and the device are required. A blank path such as "  " is rejected
            // here, while null sequences below are accepted and become empty lists.
            if (string.IsNullOrWhiteSpace(mapInstallPath))
            {
                throw new ArgumentException("mapInstallPath can not be empty");
            }
            _xmlDevice = xmlDevice ?? throw new ArgumentNullException(nameof(xmlDevice));
            MapPath = mapInstallPath;
            MapVolume = mapVolume;

            internalFilesToRemove = internalFilesToRemove ?? Enumerable.Empty<string>();
            sdFilesToRemove = sdFilesToRemove ?? Enumerable.Empty<string>();
            internalContent = internalContent ?? Enumerable.Empty<IAdditionalContent>();
            sdContent = sdContent ?? Enumerable.Empty<IAdditionalContent>();

            // ToList builds a new list, so later changes to the caller's sequences do not show
            // through these properties.
            InternalFilesToRemove = internalFilesToRemove.ToList().AsReadOnly();
            SdFilesToRemove = sdFilesToRemove.ToList().AsReadOnly();
            InternalContent = internalContent.ToList().AsReadOnly();
            SdContent = sdContent.ToList().AsReadOnly();
        }

        /// <summary>
        /// Returns items only for files that pass every check, in input order; an empty input gives
        /// an empty list.
        /// </summary>
        public IReadOnlyList<InstallableItem> GetAdditionInstallables(IEnumerable<IDownloadFile> files)
        {
            var r = new List<InstallableItem>();
            foreach (var file in files)
            {
                // Internal content wins: the SD list is searched only when no internal entry has
                // the same download key, and vol follows whichever list matched.
                var addition = InternalContent.FirstOrDefault(x => x.DownloadKey == file.DownloadableKey);
                var vol = StorageLocation.Internal;
                if (addition == null)
                {
                    addition = SdContent.FirstOrDefault(x => x.DownloadKey == file.DownloadableKey);
                    vol = StorageLocation.Sd;
                    if (addition == null)
                    {
                        Logger.Warn($"Could not find addition for download file at path {file.FilePath}. Ignoring...");
                        continue;
                    }
                }
                var dataType = _xmlDevice.GetDataType(addition.ContentType, TransferDirection.InputToUnit);
                if (dataType == null)
                {
                    Logger.Warn($"Could not find device data type {addition.ContentType} for download file at path {file.FilePath}. Ignoring...");
                    continue;
                }
                // Compares against one fixed part number and hands the result to BuildFileName as
                // its flag.
                var isD2lBase = addition.PartNumber == "006-D2047-00";
                var destinationFileName = addition.BuildFileName(_xmlDevice, isD2lBase);
                if (string.IsNullOrWhiteSpace(destinationFileName))
                {
                    Logger.Warn($"Could not determine destination file name for download file at path {file.FilePath}. Ignoring...");
                    continue;
                }

                // An SD match whose data type has an external path goes there. Otherwise the data
                // type's internal path is used but vol is kept, so an SD match lacking an external
                // path is still tagged Sd. For example, an SD addition whose data type has only
                // Path "Maps" and file name "x.img" yields "Maps\x.img" with StorageLocation.Sd on
                // Windows.
                if (vol == StorageLocation.Sd && !string.IsNullOrWhiteSpace(dataType.Location.ExternalPath))
                {
                    var path = System.IO.Path.Combine(dataType.Location.ExternalPath, destinationFileName);
                    r.Add(new InstallableItem(file.FilePath, path, StorageLocation.Sd, addition.PartNumber, file.Md5));
                }
                else if (!string.IsNullOrWhiteSpace(dataType.Location.Path))
                {
                    var path = System.IO.Path.Combine(dataType.Location.Path, destinationFileName);
                    r.Add(new InstallableItem(file.FilePath, path, vol, addition.PartNumber, file.Md5));
                }
                else
                {
                    Logger.Warn($"Could not determine destination file path for download file at path {file.FilePath}. Ignoring...");
                }
            }
            return r;
        }
    }
}
