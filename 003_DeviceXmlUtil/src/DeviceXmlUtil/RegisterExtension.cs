using System.Linq;
using System.Xml.Linq;

namespace DeviceXmlUtil;

/// <summary>
/// The networked devices a marine unit registers with it: their unit ids and GMA cards. Unit ids
/// that are not unsigned numbers and blank GMAs are skipped.
/// </summary>
public class RegisterExtension
{
    public RegisterExtension(XElement element)
    {
        UnitIds = element.Elements(Namespaces.Default + "UnitId")
            .Select(i => uint.TryParse(i.Value, out uint id) ? id : (uint?)null)
            .Where(i => i.HasValue)
            .Select(i => i.Value)
            .ToArray();
        GMAs = element.Elements(Namespaces.Default + "GMA")
            .Select(i => i.Value)
            .Where(i => !string.IsNullOrWhiteSpace(i))
            .ToArray();
    }

    public uint[] UnitIds { get; }
    public string[] GMAs { get; }
}
