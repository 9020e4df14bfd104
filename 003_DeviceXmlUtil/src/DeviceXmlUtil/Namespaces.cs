/*
 * Names the XML namespaces that the device description readers combine with local names, as in
 * Namespaces.Default + "Id". An element matches only when both the namespace and the local name
 * agree, so an element in a different namespace, or in another version of the same schema, is not
 * found and reads as missing. Each string converts implicitly to an XNamespace once, when the
 * class is first used.
 */
using System.Xml.Linq;

namespace DeviceXmlUtil;

/// <summary>
/// The XML namespaces of the device description file and of its extension elements.
/// </summary>
internal static class Namespaces
{
    /// <summary>
    /// The namespace of the root device elements, which Model, MassStorageMode, UpdateFile and
    /// several extensions look up.
    /// </summary>
    public static readonly XNamespace Default = "http://www.dorleren.com/xmlschemas/DorlerenDevice/v2";
    public static readonly XNamespace DataTypeLocation = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/DataTypeLocation/v1";
    public static readonly XNamespace DeviceExtensionsV1 = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/v1";
    public static readonly XNamespace DeviceExtensionsV2 = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/v2";
    public static readonly XNamespace Language = "http://www.dorleren.com/xmlschemas/Language/v1";
    public static readonly XNamespace OEMExtensions = "http://www.dorleren.com/xmlschemas/DorlerenOEMDeviceExtensions/v1";
    /// <summary>
    /// Looked up by IQAppExt; its MaxApps, AppSpace and CiqVersion must be in this namespace or
    /// they read as 0 or null.
    /// </summary>
    public static readonly XNamespace IqExt = "http://www.dorleren.com/xmlschemas/IqExt/v1";
    public static readonly XNamespace SupportedLanguages = "http://www.dorleren.com/xmlschemas/SupportedDeviceLanguages/v1";
    public static readonly XNamespace StorageLocationsV1 = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/StorageLocations/v1";
    /// <summary>
    /// A separate namespace from V1, so each version of the storage locations extension needs its
    /// own lookup.
    /// </summary>
    public static readonly XNamespace StorageLocationsV2 = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/StorageLocations/v2";
    public static readonly XNamespace SpaceLimits = "http://www.dorleren.com/xmlschemas/SpaceLimits/v1";
    public static readonly XNamespace SupportedTools = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/SupportedTools/v1";
    public static readonly XNamespace MediaStorage = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/MediaStorage/v1";
    public static readonly XNamespace ReservedSpace = "http://www.dorleren.com/xmlschemas/ReservedSpace/v1";
}
