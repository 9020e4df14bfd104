/*
 * Reads an active item from its XML element: a name and a location made of path, base name and
 * file extension, all taken from the second device-extensions namespace.
 */
using System.IO;
using System.Xml.Linq;

namespace DeviceXmlUtil;

public class ActiveItem
{
    internal ActiveItem(XElement element)
    {
        // Every child read here must exist, because Element returns null for a missing one and
        // reading Value then throws.
        Name = element.Element(Namespaces.DeviceExtensionsV2 + "Name").Value;
        Location = new(element.Element(Namespaces.DeviceExtensionsV2 + "Location"));
    }

    public string Name { get; }
    public ActiveItemLocation Location { get; }
}

public class ActiveItemLocation
{
    internal ActiveItemLocation(XElement element)
    {
        Path = element.Element(Namespaces.DeviceExtensionsV2 + "Path").Value;
        BaseName = element.Element(Namespaces.DeviceExtensionsV2 + "BaseName").Value;
        FileExtension = element.Element(Namespaces.DeviceExtensionsV2 + "FileExtension").Value;
    }

    public string Path { get; }
    public string BaseName { get; }
    public string FileExtension { get; }
}
