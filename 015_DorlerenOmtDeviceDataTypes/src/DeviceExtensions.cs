/*
 * Extension methods that answer questions about a device from its data-type table, its update-file
 * list and its raw device XML. PROM support is found in two steps. GetPromDataTypes picks the data
 * types whose names match the PreProgrammedMaps pattern. GetPromFiles turns each one's file base
 * and extension into a regex and keeps the update files whose path, combined by BuildFullPath,
 * matches. The Supports checks test whether given data-type keys are present, and the VIN and
 * creation-time getters share one XML lookup that tries the OEM extensions namespace before the
 * default device namespace.
 */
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
        /// Matches the whole name PreProgrammedMaps with at most one trailing digit:
        /// PreProgrammedMaps and PreProgrammedMaps2 match, PreProgrammedMaps12 does not.
        /// </summary>
        private const string PromFileDataTypePattern = @"^PreProgrammedMaps[0-9]?$";

        /// <summary>
        /// Gets all data types asssociated with PROM files.
        /// </summary>
        /// <returns>An enumerable whose elements are the PROM file data types.</returns>
        public static IEnumerable<DeviceDataType> GetPromDataTypes(this IDevice device)
        {
            return device.DataTypes.SelectMany(x => x).Where(x => Regex.IsMatch(x.Name, PromFileDataTypePattern));
        }

        public static IEnumerable<DeviceUpdateFile> GetPromFiles(this IDevice device)
        {
            // The set only drops a repeated instance, because DeviceUpdateFile does not override
            // equality, so separate but equal-looking files both stay.
            var result = new HashSet<DeviceUpdateFile>();
            // For a file base gmap and extension img the pattern is gmap[0-9]?.img, matched
            // case-insensitively. It is not anchored and its dot matches any character, so it can
            // match anywhere in the full path.
            var promRegexes = device.GetPromDataTypes().Select(x => new Regex(x.FileBase + "[0-9]?." + x.FileExtension, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase)).ToList();

            foreach (var updateFile in device.UpdateFiles.SelectMany(x => x))
            {
                // If path or filename is null ignore this file
                var updateFileFullName = updateFile.BuildFullPath();
                // BuildFullPath gives null unless both path and name are set, so such files are
                // never counted as PROM files.
                if (string.IsNullOrWhiteSpace(updateFileFullName))
                {
                    continue;
                }

                if (promRegexes.Any(x => x.IsMatch(updateFileFullName)))
                {
                    result.Add(updateFile);
                }
            }

            return result;
        }

        public static string BuildFullPath(this DeviceUpdateFile updateFile)
        {
            // Both parts must be non-empty; otherwise null is returned instead of a path built
            // from one part.
            if (!string.IsNullOrEmpty(updateFile.FilePath) && !string.IsNullOrEmpty(updateFile.FileName))
            {
                return Path.Combine(updateFile.FilePath, updateFile.FileName);
            }

            return null;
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
        /// Checks whether device supports connect iq app upload.
        /// </summary>
        /// <param name="device">The device extension.</param>
        /// <returns>True if the device supports connect iq apps, false otherwise.</returns>
        public static bool SupportsConnectIqApps(this IDevice device)
        {
            // True when any one of these five Connect IQ data-type keys is present.
            return device.DataTypes.Contains("IQWatchApps") ||
                device.DataTypes.Contains("IQDataFields") ||
                device.DataTypes.Contains("IQWatchFaces") ||
                device.DataTypes.Contains("IQWidgets") ||
                device.DataTypes.Contains("IQAudioContentApps");
        }

        /// <summary>
        /// Checks whether device supports garage.
        /// </summary>
        /// <param name="device">The device extension.</param>
        /// <returns>True if the device supports garage, false otherwise.</returns>
        public static bool SupportsGarage(this IDevice device)
        {
            // Voices is listed as datatype for devices that support Garage.
            return device.DataTypes.Contains("Vehicle") || device.DataTypes.Contains("Voices");
        }

        /// <summary>
        /// Checks whether device supports safety cameras.
        /// </summary>
        /// <param name="device">The device extension.</param>
        /// <returns>True if the device supports safety cameras, false otherwise.</returns>
        public static bool SupportsSafetyCamera(this IDevice device)
        {
            return device.DataTypes.Contains("Safety_Cameras_PROM_Provider_1");
        }

        public static bool SupportsTrueUp(this IDevice device)
        {
            // Compares each data-type key, case-sensitively, with the FIT name registered for the
            // Adjustment FIT data type.
            return device.DataTypes.Any(x => x.Key == Constants.FitDataTypes[FitDataType.Adjustment].FitName);
        }

        public static string GetInputDataTypePath(this IDevice device, string dataType)
        {
            // Takes the first entry of this data type that both has InputToUnit among its
            // transfer-direction flags and has a non-blank path. If there is none, an empty string
            // is returned.
            var inputPath =
                device.DataTypes[dataType].FirstOrDefault(
                    x => x.TransferDirection.HasFlag(TransferDirectionType.InputToUnit) && !string.IsNullOrWhiteSpace(x.FilePath));

            return inputPath?.FilePath ?? string.Empty;
        }

        public static bool SupportsMusicManagement(this IDevice device)
        {
            return device.DataTypes.Contains("MEDIA_TRACK");
        }

        public static string GetVinNumber(this IDevice device)
        {
            return GetOemDeviceExtensionNode(device, "VinNumber");
        }

        public static string GetXmlCreationTime(this IDevice device)
        {
            return GetOemDeviceExtensionNode(device, "CreationTimeUTC");
        }

        /// <summary>
        /// Parses DeviceXml again on every call, so malformed XML throws XmlException here. Only
        /// Extensions elements that are direct children of the root are searched, and the first key
        /// element found wins.
        /// </summary>
        private static string GetOemDeviceExtensionNode(IDevice device, string key)
        {
            var defaultDorlerenDeviceNamespace = (XNamespace)"http://schemas.vendor.example/xmlschemas/Device/v2";
            var dorlerenDeviceExtensionsNamespace = (XNamespace)"http://schemas.vendor.example/xmlschemas/OEMDeviceExtensions/v1";

            var extensionElements = XElement.Parse(device.DeviceXml).Elements(defaultDorlerenDeviceNamespace + "Extensions");

            var extensionNamespaceNode = extensionElements?.Elements(dorlerenDeviceExtensionsNamespace + "OEMDeviceExtension")
                .Elements(dorlerenDeviceExtensionsNamespace + key).FirstOrDefault();

            // XElement.Value is never null, so this only tests that the element exists. An empty
            // element returns an empty string and skips the fallback.
            if (extensionNamespaceNode?.Value != null)
            {
                return extensionNamespaceNode.Value;
            }

            // Fallback for XML that puts OEMDeviceExtension and the key in the default device
            // namespace. The result is null when neither form exists.
            var defaultNamespaceNode = extensionElements?.Elements(defaultDorlerenDeviceNamespace + "OEMDeviceExtension")
                .Elements(defaultDorlerenDeviceNamespace + key).FirstOrDefault();

            return defaultNamespaceNode?.Value;
        }
    }
}
