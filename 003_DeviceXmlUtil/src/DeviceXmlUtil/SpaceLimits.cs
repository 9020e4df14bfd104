using System.Xml.Linq;

namespace DeviceXmlUtil;

/// <summary>
/// Whether the device lets the program delete files to make room; missing or unparsable is false.
/// </summary>
public class SpaceLimits
{
    public SpaceLimits(XElement element)
    {
        _ = bool.TryParse(element.Element(Namespaces.SpaceLimits + "CanDelete")?.Value, out bool canDelete);
        CanDelete = canDelete;
    }

    public bool CanDelete { get; }
}
