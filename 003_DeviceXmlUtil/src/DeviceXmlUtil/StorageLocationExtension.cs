using System.Xml.Linq;

namespace DeviceXmlUtil;

/// <summary>
/// A Location of the StorageLocationsExtension: a storage such as the "Map" SD card, with its MTP
/// storage description and its mass storage volume name.
/// </summary>
public class StorageLocationExtension
{
    public StorageLocationExtension(XElement element)
    {
        Name = element.Attribute("Name")?.Value;
        MTPId = element.Attribute("MTPId")?.Value;
        UMSId = element.Attribute("UMSId")?.Value;
    }

    public string Name { get; }
    public string MTPId { get; }
    public string UMSId { get; }
}
