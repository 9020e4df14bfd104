/*
 * Reads settings stored as string key/value entries in a DeviceDataType's Extensions groups and
 * parses them into numbers or flags, and tests whether a device file path fits the type's
 * directory, extension and base-name filters. Each reader returns null or false when the data type
 * or its Extensions is null, or when the matched value does not parse.
 */
using System.Linq;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Operation
{
    /// <summary>
    /// Provides extension methods getting at commonly defined but non-native properties of a
    /// DeviceDataType.
    /// </summary>
    public static class DeviceDataTypeExtension
    {
        /// <summary>
        /// Takes the first "AllottedSpace" entry in the "DataTypeExtensions" group, so "1048576"
        /// yields 1048576 and "abc" yields null.
        /// </summary>
        public static long? AllottedSpace(this DeviceDataType dataType)
        {
            if (dataType == null || dataType.Extensions == null)
            {
                return null;
            }

            if (long.TryParse(
                dataType.Extensions["DataTypeExtensions"]
                    .FirstOrDefault(x => (x.Key == "AllottedSpace")).Value,
                out var value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Same lookup as AllottedSpace with the "MaxFileCount" key, parsed as int, so a value
        /// beyond int range also yields null.
        /// </summary>
        public static int? MaxFileCount(this DeviceDataType dataType)
        {
            if (dataType == null || dataType.Extensions == null)
            {
                return null;
            }

            if (int.TryParse(
                dataType.Extensions["DataTypeExtensions"]
                    .FirstOrDefault(x => (x.Key == "MaxFileCount")).Value, out var value))
            {
                return value;
            }

            return null;
        }

        public static bool CanDelete(this DeviceDataType dataType)
        {
            if (dataType == null || dataType.Extensions == null)
            {
                return false;
            }
            // The parse result is ignored because a failed parse leaves value false, so only text
            // such as "True" or "true" grants deletion.
            bool.TryParse(
                dataType.Extensions["DataTypeExtensions"].FirstOrDefault(x => (x.Key == "CanDelete")).Value,
                out var value);

            return value;
        }

        public static bool CanSilentlyDelete(this DeviceDataType dataType)
        {
            if (dataType == null || dataType.Extensions == null)
            {
                return false;
            }
            // Reads the "SpaceLimits" group and takes whichever "CanDelete" or "CanSilentlyDelete"
            // entry comes first there.
            bool.TryParse(
                dataType.Extensions["SpaceLimits"]
                    .FirstOrDefault(x => x.Key == "CanDelete" || x.Key == "CanSilentlyDelete").Value, out var value);
            
            return value;
        }

        public static bool MatchesDevicePath(this DeviceDataType dataType, string path)
        {
            if (dataType == null)
            {
                return false;
            }

            // Each filter runs only when its field is non-blank, so a blank field matches any
            // path, and every set filter must match.
            if (!string.IsNullOrWhiteSpace(dataType.FilePath))
            {
                var trimChars = new[] {'.', '/', '\\'};
                // Both sides get alternate separators and lose leading dots and slashes, so
                // "./Music" matches "/Music/a.mp3". A null result here never equals the type's
                // path.
                var devicePath = System.IO.Path.GetDirectoryName(path);
                if (devicePath != null)
                {
                    devicePath = devicePath.Replace(System.IO.Path.DirectorySeparatorChar,
                        System.IO.Path.AltDirectorySeparatorChar);
                    devicePath = devicePath.TrimStart(trimChars);
                }

                // ReSharper disable once PossibleNullReferenceException
                if (!dataType.FilePath.Replace(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
                    .TrimStart(trimChars)
                    .Equals(devicePath, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(dataType.FileExtension))
            {
                // GetExtension keeps the dot, so ".MP3" becomes "MP3" and matches "mp3".
                var deviceExtension = System.IO.Path.GetExtension(path);
                if (deviceExtension != null)
                {
                    deviceExtension = deviceExtension.Replace(".", "");
                }

                if (!dataType.FileExtension.Equals(deviceExtension,
                    System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(dataType.FileBase))
            {
                // "song.mp3" gives "song", which matches a FileBase of "Song".
                var fileName = System.IO.Path.GetFileNameWithoutExtension(path);
                if (!dataType.FileBase.Equals(fileName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
