using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static DeviceXmlUtil.DataType;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using NLog;

namespace Dorleren.Omt.Service.Device.IO
{
    public static class IDeviceIOExtensions
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns a list of the complete paths of the internal files on the device that match the GoldenFile patterns enumerated by <paramref name="dataTypeFiles"/>,
        /// or an empty list if no matches are found.
        /// </summary>
        public static async Task<List<string>> GetInternalFilesMatchingDataTypesAsync(this IDeviceIO deviceIO, IMountable mountable, IEnumerable<File> dataTypeFiles)
        {
            var matchingFiles = new List<string>();

            // A failure for one data type is logged and skipped, so the caller always gets the
            // files found for the other types, never an exception.
            foreach (var dataTypeFile in dataTypeFiles)
            {
                try
                {
                    var location = dataTypeFile.Location;
                    // The folder is checked before enumerating so that a data type whose folder is
                    // absent adds nothing instead of landing in the catch below.
                    if (await deviceIO.DirectoryExistsAsync(Dorleren.Omt.Device.DataTypes.StorageLocation.Internal, mountable.MountPoint, location.Path))
                    {
                        var files = await deviceIO.EnumerateFilesAsync(Dorleren.Omt.Device.DataTypes.StorageLocation.Internal, mountable.MountPoint, location.Path, false);
                        foreach (var file in files)
                        {
                            // BaseName is matched anywhere in the returned path, not only at the
                            // start of the file name, so a base name that also appears in a folder
                            // name matches every file there.
                            if (string.IsNullOrEmpty(location.BaseName) || file.Contains(location.BaseName))
                            {
                                // The extension check is ordinal and case-sensitive, so a file
                                // ending in ".FIT" does not match ".fit".
                                if (string.IsNullOrEmpty(location.FileExtension) || file.EndsWith(location.FileExtension))
                                {
                                    Logger.Debug("Found matching file: " + file);
                                    matchingFiles.Add(file);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Some data types may not have a location which the service can access, so we just eat
                    // the exception and carry on.
                    Logger.Warn(e, "Unable to enumerate internal folder: " + dataTypeFile.Location?.Path);
                }
            }

            return matchingFiles;
        }
    }
}
