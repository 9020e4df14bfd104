using System.Xml.Linq;

namespace DeviceXmlUtil;

/// <summary>
/// Traffic support; a missing or unparsable SupportsTraffic is false.
/// </summary>
public class TrafficExtension
{
    public TrafficExtension(XElement element)
    {
        _ = bool.TryParse(element.Element(Namespaces.Default + "SupportsTraffic")?.Value, out bool supports);
        SupportsTraffic = supports;
    }

    public bool SupportsTraffic { get; }
}
