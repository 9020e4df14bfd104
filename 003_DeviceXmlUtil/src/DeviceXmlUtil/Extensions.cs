/*
 * Collects the optional extensions of a device element into typed properties. The constructor
 * looks up each known child by namespace, and where two versions or namespaces exist it prefers
 * one and falls back to the other. Sub-extensions are handed to their own constructors, which read
 * their content; simple values are parsed in place with TryParse, so unreadable text gives a
 * default instead of an exception. Anything absent keeps the property's initial value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace DeviceXmlUtil;

public class Extensions
{
    public Extensions(XElement element)
    {
        // With no element every property keeps its default: null for most, 0 for ReservedSpace,
        // and empty collections for SupportedTools and ExpressCapabilities.
        if (element is null)
        {
            return;
        }

        // V2 wins whenever its element exists, even with no children, because Elements then
        // returns an empty sequence rather than null and V1 is not consulted.
        var storageLocations = element.Element(Namespaces.StorageLocationsV2 + "StorageLocationsExtension")?.Elements()
            ?? element.Element(Namespaces.StorageLocationsV1 + "StorageLocationsExtension")?.Elements();
        StorageLocations = storageLocations?.Select(i => new StorageLocationExtension(i)).ToArray();

        MediaStorageDescription = element.Element(Namespaces.MediaStorage + "MediaStorageDesc")?.Value
            ?? element.Element(Namespaces.Default + "MediaStorageDesc")?.Value;

        var updatesToInstallLocations = element.Element(Namespaces.Default + "UpdatesToInstallLocations");
        if (updatesToInstallLocations is not null)
        {
            // Each Update must have a StorageDesc, and two updates with the same one make
            // ToDictionary throw; part numbers from all PartNumbers children of one update are
            // joined into a single array.
            var partNumbersByStorage = updatesToInstallLocations
                .Elements(Namespaces.Default + "Update")
                .ToDictionary(
                    i => i.Element(Namespaces.Default + "StorageDesc").Value,
                    i => i.Elements(Namespaces.Default + "PartNumbers").Elements().Select(o => o.Value).ToArray()
                );
            UpdatesToInstallLocation = new(partNumbersByStorage);
        }

        if (element.Element(Namespaces.Default + "RegisterExtension") is XElement registerExtension)
        {
            RegisterExtension = new(registerExtension);
        }

        if (element.Element(Namespaces.OEMExtensions + "OEMDeviceExtension") is XElement oemdevice)
        {
            OEMDeviceExtension = new(oemdevice);
        }

        // When both versions are present, only V2 is read.
        if (element.Element(Namespaces.DeviceExtensionsV2 + "DeviceExtension") is XElement deviceExtensionV2)
        {
            DeviceExtension = new(deviceExtensionV2);
        }
        else if (element.Element(Namespaces.DeviceExtensionsV1 + "DeviceExtension") is XElement deviceExtensionV1)
        {
            DeviceExtension = new(deviceExtensionV1);
        }

        // The default-namespace value is tried first; missing, non-numeric or negative text leaves
        // ReservedSpace at 0.
        var reservedSpace = element.Element(Namespaces.Default + "ReservedSpace")?.Value
            ?? element.Element(Namespaces.ReservedSpace + "ReservedSpace")?.Value;
        _ = ulong.TryParse(reservedSpace, out ulong reservedBytes);
        ReservedSpace = reservedBytes;

        if (element.Element(Namespaces.IqExt + "IQAppExt") is XElement iqAppExt)
        {
            IQAppExt = new(iqAppExt);
        }

        if (element.Element(Namespaces.Default + "LTEExtension") is XElement lte)
        {
            LTEExtension = new(lte);
        }

        if (element.Element(Namespaces.SpaceLimits + "SpaceLimits") is XElement spaceLimitsElement)
        {
            SpaceLimits = new(spaceLimitsElement);
        }

        if (element.Element(Namespaces.Default + "TrafficExtension") is XElement traffic)
        {
            TrafficExtension = new(traffic);
        }

        if (element.Element(Namespaces.SupportedTools + "SupportedToolsExtension") is XElement supportedTools)
        {
            // Every child must carry Name and Supported attributes; Supported text that is not a
            // boolean reads as false.
            SupportedTools = supportedTools.Elements().Select(i =>
            {
                _ = bool.TryParse(i.Attribute("Supported").Value, out bool supported);
                return new SupportedTool(i.Attribute("Name").Value, supported);
            }).ToArray();
        }

        if (element.Element(Namespaces.SupportedLanguages + "SupportedDeviceLanguages") is XElement supportedLanguages)
        {
            SupportedLanguages = supportedLanguages
                .Elements(Namespaces.SupportedLanguages + "Language")
                .Select(i => i.Value)
                .ToArray();
        }

        // When a capability is listed twice, the last valid entry wins: Supported values true then
        // false for the same name give false.
        if (element.Element(Namespaces.Default + "ExpressCapabilitiesExtension") is XElement expressCapabilities)
        {
            // Capabilities this program does not know are skipped, as are values that do not
            // parse.
            ExpressCapabilities = expressCapabilities.Elements(Namespaces.Default + "Capability")
                .Select(i => (Known: Enum.TryParse(i.Attribute("Name")?.Value, out ExpressCapability capability), capability,
                    Parsed: bool.TryParse(i.Attribute("Supported")?.Value, out bool supported), supported))
                .Where(i => i.Known && i.Parsed)
                .GroupBy(i => i.capability)
                .ToDictionary(i => i.Key, i => i.Last().supported);
        }

        if (element.Element(Namespaces.Language + "LanguageExtension") is XElement language)
        {
            // A LanguageExtension without a Language child leaves ActiveLanguage null.
            ActiveLanguage = language.Element(Namespaces.Language + "Language")?.Value;
        }
    }

    public StorageLocationExtension[] StorageLocations { get; } = null;
    public string MediaStorageDescription { get; } = null;
    public ReadOnlyDictionary<string, string[]> UpdatesToInstallLocation { get; } = null;
    public ulong ReservedSpace { get; }
    public RegisterExtension RegisterExtension { get; }
    public OEMDeviceExtension OEMDeviceExtension { get; }
    public IQAppExt IQAppExt { get; }
    public DeviceExtension DeviceExtension { get; }
    public LTEExtension LTEExtension { get; }
    public SpaceLimits SpaceLimits { get; }
    public TrafficExtension TrafficExtension { get; }
    /// <summary>
    /// SupportedTools starts as an empty array rather than null, unlike StorageLocations and
    /// SupportedLanguages.
    /// </summary>
    public SupportedTool[] SupportedTools { get; } = Array.Empty<SupportedTool>();
    public string[] SupportedLanguages { get; } = null;
    public string ActiveLanguage { get; }
    /// <summary>
    /// Empty when the device names no capabilities.
    /// </summary>
    public IReadOnlyDictionary<ExpressCapability, bool> ExpressCapabilities { get; } = new Dictionary<ExpressCapability, bool>();
}
