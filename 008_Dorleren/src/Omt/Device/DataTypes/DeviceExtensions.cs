using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Device.DataTypes
{
    public static class DeviceExtensions
    {
        /// <summary>
        /// Matches names like PreProgrammedMaps or PreProgrammedMaps1; a second digit or any suffix
        /// does not match.
        /// </summary>
        private const string PromFileDataTypePattern = @"^PreProgrammedMaps[0-9]?$";

        /// <summary>
        /// Return a list of PROM datatypes that the supplied device supports
        /// </summary>
        public static IEnumerable<DeviceDataType> GetPromDataTypes(this IDevice device)
        {
            // DataTypes groups entries per name, so SelectMany flattens every group before
            // filtering by name.
            return device.DataTypes.SelectMany(x => x).Where(x => Regex.IsMatch(x.Name, PromFileDataTypePattern));
        }

        /// <summary>
        /// Returns a list of PROM related mapdata files in the device.
        /// </summary>
        public static IEnumerable<DeviceUpdateFile> GetPromFiles(this IDevice device)
        {
            // The set keeps each file once when several PROM patterns match the same path.
            var promFiles = new HashSet<DeviceUpdateFile>();
            // Base and extension go into the pattern unescaped and unanchored, so the "." matches
            // any character and a match anywhere in the full path counts.
            List<Regex> promFilePatterns = device.GetPromDataTypes().Select(x => new Regex(x.FileBase + "[0-9]?." + x.FileExtension, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)).ToList();
            foreach (DeviceUpdateFile file in device.UpdateFiles.SelectMany(x => x))
            {
                // Files missing a path or a name give null here and are skipped by the next check.
                string fullPath = file.BuildFullPath();
                if (!String.IsNullOrWhiteSpace(fullPath) && promFilePatterns.Any(x => x.IsMatch(fullPath)))
                {
                    promFiles.Add(file);
                }
            }
            return promFiles;
        }

        /// <summary>
        /// Build the full path to the device file
        /// </summary>
        public static string BuildFullPath(this DeviceUpdateFile updateFile)
        {
            // Returns null rather than a partial path when either part is null or empty.
            return (string.IsNullOrEmpty(updateFile.FilePath) == false && string.IsNullOrEmpty(updateFile.FileName) == false) ? Path.Combine(updateFile.FilePath, updateFile.FileName) : null;
        }

        public static bool IsAnt(this IMountable device)
        {
            return device.MountPoint.IsAnt();
        }

        public static bool IsRenbeDex(this IMountable device)
        {
            return device.MountPoint.IsRenbeDex();
        }

        /// <summary>
        /// Return true if the device supports any form of Connect IQ application (widget, watch app, watchface, data field, audio content app)
        /// </summary>
        /// <param name="device">Device object to check against</param>
        public static bool SupportsConnectIqApps(this IDevice device)
        {
            // True when any one of the five Connect IQ data types is listed.
            return device.DataTypes.Contains("IQWatchApps") || device.DataTypes.Contains("IQDataFields") || device.DataTypes.Contains("IQWatchFaces") || device.DataTypes.Contains("IQWidgets") || device.DataTypes.Contains("IQAudioContentApps");
        }

        /// <summary>
        /// Return true if the data type name is one of the five Connect IQ application data types.
        /// </summary>
        public static bool IsIqApp(this string dataTypeName)
        {
            return dataTypeName == DeviceDataType.IqWatchApp || dataTypeName == DeviceDataType.IqDataField || dataTypeName == DeviceDataType.IqWatchFace
                || dataTypeName == DeviceDataType.IqWidget || dataTypeName == DeviceDataType.IqMusicApp;
        }

        public static bool SupportsGarage(this IDevice device)
        {
            // Either vehicle or voice support is enough to report garage support.
            return device.DataTypes.Contains("Vehicle") || device.DataTypes.Contains("Voices");
        }

        /// <summary>
        /// Return true if the device supports safety camera updates
        /// </summary>
        /// <param name="device">Device object to check against</param>
        public static bool SupportsSafetyCamera(this IDevice device)
        {
            return device.DataTypes.Contains("Safety_Cameras_PROM_Provider_1");
        }

        /// <summary>
        /// Gets the device's TrueUp support
        /// </summary>
        public static bool SupportsTrueUp(this IDevice device)
        {
            // Compares group keys with the FIT name of the Adjustment entry, not its TCX name.
            return device.DataTypes.Any(x => x.Key == Constants.FitDataTypes[FitDataType.Adjustment].FitName);
        }

        /// <summary>
        /// Return path to input data type or empty string if not found
        /// </summary>
        public static string GetInputDataTypePath(this IDevice device, string dataType)
        {
            // Takes the first entry that transfers to the unit and has a non-blank path; entries
            // for output only are ignored.
            DeviceDataType deviceDataType = device.DataTypes[dataType].FirstOrDefault(x => x.TransferDirection.HasFlag(TransferDirectionType.InputToUnit) && !String.IsNullOrWhiteSpace(x.FilePath));
            return deviceDataType != null ? deviceDataType.FilePath : String.Empty;
        }

        /// <summary>
        /// Return whether the device supports music file management
        /// </summary>
        /// <param name="device">Device object to check against</param>
        public static bool SupportsMusicManagement(this IDevice device)
        {
            return device.DataTypes.Contains("MEDIA_TRACK");
        }

        /// <summary>
        /// Return VIN if present, null if not
        /// </summary>
        public static string GetVinNumber(this IDevice device)
        {
            return GetOemDeviceExtensionNode(device, "VinNumber");
        }

        /// <summary>
        /// Return device CreationTimeUTC if present, null if not
        /// </summary>
        public static string GetXmlCreationTime(this IDevice device)
        {
            return GetOemDeviceExtensionNode(device, "CreationTimeUTC");
        }

        /// <summary>
        /// Returns the value of the first OEM extension child named by key, or null when none is
        /// found.
        /// </summary>
        private static string GetOemDeviceExtensionNode(IDevice device, string key)
        {
            XNamespace xns = "http://www.dorleren.com/xmlschemas/DorlerenDevice/v2";
            XNamespace oemns = "http://www.dorleren.com/xmlschemas/DorlerenOEMDeviceExtensions/v1";
            // Parse throws on malformed or null device XML; Elements never returns null, so the
            // check below always passes.
            IEnumerable<XElement> extensions = XElement.Parse(device.DeviceXml).Elements(xns + "Extensions");
            if (extensions != null)
            {
                // The OEM extension namespace is tried first; its value wins when present.
                XElement ext1 = extensions.Elements(oemns + "OEMDeviceExtension").Elements(oemns + key).FirstOrDefault();
                if (ext1?.Value != null)
                {
                    return ext1.Value;
                }
                // Falls back to the same element names under the device namespace.
                XElement ext2 = extensions.Elements(xns + "OEMDeviceExtension").Elements(xns + key).FirstOrDefault();
                return ext2?.Value;
            }
            return null;
        }
    }
}
