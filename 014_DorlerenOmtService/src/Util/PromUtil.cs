using System;
using System.IO;
using System.Linq;
using NLog;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Util
{
    public static class PromUtil
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns the standardized target prom path, or null if none can be determined.
        /// </summary>
        public static string GetProm(this IDevice device, IMapContent content) {
            // Determine the known update file (if any)
            var updateFiles = device.UpdateFiles[content.PartNumberToReplace].ToList();

            // The replacement map takes presidence.
            if (updateFiles.Any()) {
                // A file counts as a replacement only when both major and minor versions are
                // non-zero, so version 3.0 does not qualify.
                var replacementMap = updateFiles.Where(x => x.MajorVersion != 0 && x.MinorVersion != 0).ToList();
                // With no qualifying replacement, the first known update file is used as it
                // stands.
                var updateFile = replacementMap.Count > 0 ? replacementMap.First() : updateFiles.First();
                if (replacementMap.Count > 1) {
                    Logger.Warn("More than one replacement map found. Defaulting to first...");
                }

                // Now we need to validate the update file
                var prom = updateFile.BuildFullPath();
                if (!string.IsNullOrWhiteSpace(prom)) {
                    Logger.Info($"Prom path [{prom}] determined using part number to replace [{device.UnitID}]");
                    return prom.StandardizePath();
                }
                Logger.Warn("Unable to determine prom from replacement part number. The update file was missing information.");
            }

            if (content.ContentType != "PreProgrammedMaps") {
                // If the content is not a prom, we need to get the path from the content type path.
                var filePath = device.DataTypes[content.ContentType].SingleOrDefault()?.FilePath;

                // Build the file name from the content type.
                var fileName = BuildFileName(device, content);

                if (string.IsNullOrWhiteSpace(filePath) || string.IsNullOrWhiteSpace(fileName)) {
                    return null;
                }
                return Path.Combine(filePath, fileName);
            }

            // Have to lookup what prom file to update using existing prom files
            var updates = device.GetPromFiles().ToList();
            
            // If we only have one and it makes sense, update the only prom on the device.
            if (updates.Count == 1) {
                var prom = updates.First().BuildFullPath();

                if (!string.IsNullOrWhiteSpace(prom)) {
                    Logger.Info($"Prom path [{prom}] determined using single gmapprom.");
                    return prom.StandardizePath();
                }
            }

            // Look up what prom file to update using known data types from device
            var dataType = device.GetPromDataTypes().FirstOrDefault();
            // This fallback runs only when the device has no prom files at all, so a single prom
            // with an empty path skips it.
            if (!updates.Any() && dataType != null && 
                    !string.IsNullOrWhiteSpace(dataType.FileBase) && !string.IsNullOrWhiteSpace(dataType.FileExtension)) {
                // ChangeExtension adds the dot, so base "gmap" with extension "img" becomes
                // "gmap.img".
                var single = Path.ChangeExtension(dataType.FileBase, dataType.FileExtension);
                var prom = !string.IsNullOrWhiteSpace(dataType.FilePath) 
                    ? Path.Combine(dataType.FilePath, single) : single;
                Logger.Warn($"No prom file found. Using map data type to determine prom path [{prom}]");
                return prom.StandardizePath();
            }

            // Special handling for regular and topo proms.
            if (updates.Count == 2) {
                // Special handling for REG and TOPO devices. use REG always.
                if (updates.Any(x => x.PartNumber.Equals("006-D2047-00", StringComparison.InvariantCultureIgnoreCase))) {
                    // The prom whose part number differs from the listed one (ignoring case) is
                    // the regular prom.
                    var p = updates.First(x => !x.PartNumber.Equals("006-D2047-00", StringComparison.InvariantCultureIgnoreCase));
                    var prom = p.BuildFullPath();
                    if (!string.IsNullOrWhiteSpace(prom)) {
                        Logger.Info($"Topo and regular prom detected. Prom path [{prom}] determined using regular prom.");
                        return prom.StandardizePath();
                    }
                }

                // Handle special case where content and some prom have the same filename
                // Use only the updateable (non-zero version) prom
                if (updates[0].FileName.Equals(updates[1].FileName, StringComparison.InvariantCultureIgnoreCase)) {
                    var updatableUf = updates.FirstOrDefault(x => x.MajorVersion != 0 && x.MinorVersion != 0);
                    if (updatableUf?.BuildFullPath() is string updatableProm && !string.IsNullOrWhiteSpace(updatableProm)) {
                        Logger.Info($"Prom path [{updatableProm}] determined using update file with non-zero veresion");
                        return updatableProm.StandardizePath();
                    }
                }
            }

            // Null means no target could be found.
            return null;
        }

        /// <summary>
        /// Returns null when the device has no data type for the content type.
        /// </summary>
        public static string BuildFileName(IDevice device, IMapContent content) {
            var cType = device.DataTypes[content.ContentType].FirstOrDefault();
            if (cType == null) {
                return null;
            }

            // Use content type fileBase if present, else the downloadable path, the part number or a random filename
            var fType = cType.FileBase;
            if (string.IsNullOrWhiteSpace(fType)) {
                // Falls back in order: download path, then part number, then a random name that
                // differs on every call.
                fType = content.Downloadable?.DeliverablePathAndQuery?.ToString() ?? content.PartNumber ?? Path.GetRandomFileName();
                // Keeps only the text after the last path separator.
                fType = Path.GetFileName(fType);
            }

            // Update the extension if valid
            if (!string.IsNullOrWhiteSpace(cType.FileExtension) && !string.Equals("ASR", cType.Name, StringComparison.InvariantCultureIgnoreCase)) {
                fType = Path.ChangeExtension(fType, cType.FileExtension);
            }

            return fType;
        }
    }
}
