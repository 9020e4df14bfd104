using System.IO;
using System.Xml.Linq;

namespace DeviceXmlUtil;

/// <summary>
/// Reads a device description. Text that is not well-formed XML throws XmlException.
/// </summary>
public static class Serializer
{
    public static XmlDevice Deserialize(Stream stream) => new(XDocument.Load(stream).Root);

    public static XmlDevice Deserialize(string xml) => new(XDocument.Parse(xml).Root);
}
