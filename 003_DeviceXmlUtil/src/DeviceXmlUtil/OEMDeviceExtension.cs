using System;
using System.Linq;
using System.Xml.Linq;

namespace DeviceXmlUtil;

/// <summary>
/// The volumes of an automotive OEM unit. Volumes in the OEM namespace are read, or the
/// default-namespace layout when the element is in that namespace.
/// </summary>
public class OEMDeviceExtension
{
    public OEMDeviceExtension(XElement element)
    {
        var ns = element.Name.Namespace;
        Volumes = element.Elements(ns + "Volumes").Elements(ns + "Volume").Select(i => new OEMVolume(i)).ToArray();
    }

    public OEMVolume[] Volumes { get; }
}

/// <summary>
/// Attribute names are matched ignoring case; a missing id, free space or permissions is 0.
/// </summary>
public class OEMVolume
{
    public OEMVolume(XElement element)
    {
        Name = Attribute(element, "name") ?? string.Empty;
        _ = long.TryParse(Attribute(element, "id"), out long id);
        Id = id;
        _ = long.TryParse(Attribute(element, "free_space"), out long freeSpace);
        FreeSpace = freeSpace;
        _ = short.TryParse(Attribute(element, "permissions"), out short permissions);
        Permissions = permissions;
    }

    public string Name { get; }
    public long Id { get; }
    public long FreeSpace { get; }
    public short Permissions { get; }

    private static string Attribute(XElement element, string name) =>
        element.Attributes().FirstOrDefault(i => string.Equals(i.Name.LocalName, name, StringComparison.OrdinalIgnoreCase))?.Value;
}
