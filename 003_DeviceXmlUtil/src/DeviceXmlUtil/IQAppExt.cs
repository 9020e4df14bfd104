using System;
using System.Linq;
using System.Xml.Linq;

namespace DeviceXmlUtil;

/// <summary>
/// The Connect IQ limits of a device and the apps it holds. Missing or unparsable numbers are 0,
/// a missing version is null.
/// </summary>
public class IQAppExt
{
    public IQAppExt(XElement element)
    {
        _ = int.TryParse(element.Element(Namespaces.IqExt + "MaxApps")?.Value, out int maxApps);
        MaxApps = maxApps;
        _ = long.TryParse(element.Element(Namespaces.IqExt + "AppSpace")?.Value, out long appSpace);
        AppSpace = appSpace;
        if (Version.TryParse(element.Element(Namespaces.IqExt + "CiqVersion")?.Value, out Version version))
        {
            CiqVersion = version;
        }

        Apps = element.Element(Namespaces.IqExt + "Apps")?.Elements().Select(i => new IqApp(i)).ToArray() ?? Array.Empty<IqApp>();
    }

    public int MaxApps { get; }
    public long AppSpace { get; }
    public Version CiqVersion { get; }
    public IqApp[] Apps { get; }
}
