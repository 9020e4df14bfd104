using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DeviceXmlUtil;

/// <summary>
/// A device description (a device's Dorleren\DorlerenDevice.xml) read from its root element. A
/// missing or unparsable Id is 0; ToString gives the XML it was read from.
/// </summary>
public class XmlDevice
{
    private readonly XElement _element;

    public XmlDevice(XElement element)
    {
        _element = element;
        _ = uint.TryParse(element.Element(Namespaces.Default + "Id")?.Value, out uint id);
        Id = id;
        Model = new(element.Element(Namespaces.Default + "Model"));
        MassStorageMode = new(element.Element(Namespaces.Default + "MassStorageMode"));
        Extensions = new(element.Element(Namespaces.Default + "Extensions"));
    }

    public uint Id { get; }
    public Model Model { get; }
    public MassStorageMode MassStorageMode { get; }
    public Extensions Extensions { get; }

    /// <summary>
    /// The device path of the first file of the data type whose direction includes the one asked
    /// for, its extension replaced by the file's; null when there is none.
    /// </summary>
    public string GetDataTypePath(string dataTypeName, TransferDirection direction)
    {
        if (!MassStorageMode.DataTypes.TryGetValue(dataTypeName, out DataType dataType))
        {
            return null;
        }

        var location = dataType.Files.FirstOrDefault(i => i.TransferDirection.HasFlag(direction))?.Location;
        return location is null ? null : Path.ChangeExtension(Path.Combine(location.Path, location.BaseName), location.FileExtension);
    }

    public override string ToString() => _element.ToString();

    /// <summary>
    /// Base of the capability views built on a device description.
    /// </summary>
    public abstract class ACapabilities
    {
    }
}

/// <summary>
/// Absent values are empty strings.
/// </summary>
public class Model
{
    internal Model(XElement element)
    {
        PartNumber = element?.Element(Namespaces.Default + "PartNumber")?.Value ?? string.Empty;
        SoftwareVersion = element?.Element(Namespaces.Default + "SoftwareVersion")?.Value ?? string.Empty;
        Description = element?.Element(Namespaces.Default + "Description")?.Value ?? string.Empty;
    }

    public string PartNumber { get; }
    public string SoftwareVersion { get; }
    public string Description { get; }
}

/// <summary>
/// The data types by name, ignoring case (a later one with the same name replaces an earlier one),
/// and the update files, both empty when the element is absent.
/// </summary>
public class MassStorageMode
{
    internal MassStorageMode(XElement element)
    {
        var dataTypes = new Dictionary<string, DataType>(StringComparer.OrdinalIgnoreCase);
        foreach (var dataType in element?.Elements(Namespaces.Default + "DataType") ?? Enumerable.Empty<XElement>())
        {
            var item = new DataType(dataType);
            dataTypes[item.Name] = item;
        }

        DataTypes = dataTypes;
        UpdateFiles = (element?.Elements(Namespaces.Default + "UpdateFile") ?? Enumerable.Empty<XElement>()).Select(i => new UpdateFile(i)).ToArray();
    }

    public IReadOnlyDictionary<string, DataType> DataTypes { get; }
    public UpdateFile[] UpdateFiles { get; }
}

/// <summary>
/// A software part on the device. A missing or unparsable Major or Minor is 0.
/// </summary>
public record UpdateFile(string PartNumber, Version Version, string Path, string FileName)
{
    internal UpdateFile(XElement element) : this(
        element.Element(Namespaces.Default + "PartNumber")?.Value,
        new Version(VersionPart(element, "Major"), VersionPart(element, "Minor")),
        element.Element(Namespaces.Default + "Path")?.Value,
        element.Element(Namespaces.Default + "FileName")?.Value)
    {
    }

    private static int VersionPart(XElement element, string name)
    {
        _ = int.TryParse(element.Element(Namespaces.Default + "Version")?.Element(Namespaces.Default + name)?.Value, out int part);
        return part;
    }
}
