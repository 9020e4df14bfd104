using System.Xml.Linq;

namespace DeviceXmlUtil;

/// <summary>
/// Cellular data support; a missing or unparsable SupportsLTE is false.
/// </summary>
public class LTEExtension
{
    public LTEExtension(XElement element)
    {
        _ = bool.TryParse(element.Element(Namespaces.Default + "SupportsLTE")?.Value, out bool supports);
        SupportsLTE = supports;
        IMEI = element.Element(Namespaces.Default + "IMEI")?.Value;
    }

    public bool SupportsLTE { get; }
    public string IMEI { get; }
}
