using System.Diagnostics.CodeAnalysis;
using System.Xml.XPath;

namespace DeviceXmlUtil;

/// <summary>
/// A value type describing the compatibility of a tool-name with a named IDE.
/// </summary>
/// <param name="Name">The name of a selectable tool in the IDE.</param>
/// <param name="Supported">Whether or not the tool is supported by the current IDE.</param>
public record SupportedTool(string Name, bool Supported);
