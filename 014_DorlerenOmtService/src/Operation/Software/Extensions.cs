/*
 * Adds helpers for software updates: a size that counts an unknown download size as 0, a check
 * whether a device has entries for any of the given data type names, and a filename match against
 * a data type's extension and base name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Operation.Software
{
    internal static class Extensions
    {
        public static long Size(this ISoftwareUpdate update)
        {
            return update.Downloadable.Size ?? 0;
        }

        public static bool SupportsDataTypes(this IDevice device, IEnumerable<string> dataTypeNames)
        {
            // An empty list of names yields false.
            return dataTypeNames.Any(x => device.DataTypes[x].Any());
        }

        public static bool MatchesFile(this DeviceDataType dt, string filename)
        {
            if (!string.IsNullOrWhiteSpace(dt.FileExtension))
            {
                var extension = Path.GetExtension(filename)?.Replace(".", "");
                if (!dt.FileExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }
            if (!string.IsNullOrWhiteSpace(dt.FileBase))
            {
                var file = Path.GetFileNameWithoutExtension(filename);
                if (string.IsNullOrWhiteSpace(file) || !file.StartsWith(dt.FileBase, StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
                // Anything after the base name must be empty or parse as an int; with base fw, the
                // names fw and fw02 pass and fwA fails.
                var suffix = file.Substring(dt.FileBase.Length);
                if (!string.IsNullOrEmpty(suffix))
                {
                    if (!int.TryParse(suffix, out var partNumber))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
