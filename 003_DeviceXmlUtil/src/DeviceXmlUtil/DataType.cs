/*
 * Models a data type read from device XML: a name, its files, and extension values grouped by
 * extension element. Each File carries a Specification identifier, a FileLocation and a
 * TransferDirection parsed from text, and FileLocation can also pick up an external path and a
 * backup flag from a location extension. Every record can be built from an XElement or directly
 * from values, and the records compare by their field values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace DeviceXmlUtil;

public record DataType
{
    private readonly string _name;
    private readonly File[] _files;
    /// <summary>
    /// Only the XElement constructor relies on this initializer; the value constructor assigns its
    /// own dictionary.
    /// </summary>
    private readonly Dictionary<string, Dictionary<string, string>> _extensions = new();

    public DataType(XElement element)
    {
        _name = element.Element(Namespaces.Default + "Name").Value;
        _files = element.Elements(Namespaces.Default + "File").Select(i => new File(i)).ToArray();

        // A missing Extensions element yields no entries and leaves the dictionary empty.
        IEnumerable<XElement> extensions = element.Element(Namespaces.Default + "Extensions")?.Elements() ?? Enumerable.Empty<XElement>();
        foreach (var ext in extensions)
        {
            // Keyed by each extension's local name, so a repeated extension overwrites the earlier
            // one; within one extension, two children with the same local name make ToDictionary
            // throw.
            this.Extensions[ext.Name.LocalName] = ext.Elements().ToDictionary(i => i.Name.LocalName, i => i.Value);
        }
    }

    public DataType(string name, File[] files, Dictionary<string, Dictionary<string, string>> extensions = null)
    {
        _name = name;
        _files = files;
        // A null argument becomes an empty dictionary, so Extensions is not null after this
        // constructor.
        _extensions = extensions ?? new();
    }

    public string Name => _name;
    public File[] Files => _files;
    public Dictionary<string, Dictionary<string, string>> Extensions => _extensions;

    public record File
    {
        private readonly Specification _specification;
        private readonly FileLocation _location;
        private readonly TransferDirection _transferDirection;

        public File(XElement element)
        {
            _specification = new(element.Element(Namespaces.Default + "Specification"));
            _location = new(element.Element(Namespaces.Default + "Location"));

            var direction = element.Element(Namespaces.Default + "TransferDirection").Value;
            // Enum.Parse here is case-sensitive and throws for text that names no
            // TransferDirection member.
            _transferDirection = (TransferDirection)System.Enum.Parse(typeof(TransferDirection), direction);
        }

        public File(string specId, FileLocation location, TransferDirection transferDirection)
        {
            _specification = new(specId);
            _location = location;
            _transferDirection = transferDirection;
        }

        public Specification Specification => _specification;
        public FileLocation Location => _location;
        public TransferDirection TransferDirection => _transferDirection;
    }
    public record FileLocation
    {
        private readonly string _path;

        public FileLocation(XElement element)
        {
            // A missing Path or BaseName becomes an empty string, while a missing FileExtension
            // stays null.
            _path = element.Element(Namespaces.Default + "Path")?.Value ?? string.Empty;
            BaseName = element.Element(Namespaces.Default + "BaseName")?.Value ?? string.Empty;
            FileExtension = element.Element(Namespaces.Default + "FileExtension")?.Value;

            var extensions = element.Element(Namespaces.Default + "Extensions");
            if (extensions is not null)
            {
                ExternalPath = extensions.Element(Namespaces.DataTypeLocation + "DataTypeLocationExtension")?.Element(Namespaces.DataTypeLocation + "ExternalPath")?.Value;
                // Only the presence of SupportsBackup counts; its content is never read.
                SupportsBackup = extensions.Element(Namespaces.DataTypeLocation + "SupportsBackup") != null;
            }
        }

        /// <summary>
        /// Built from a path alone: BaseName is empty, FileExtension and ExternalPath are null and
        /// SupportsBackup is false unless set through init.
        /// </summary>
        public FileLocation(string path)
        {
            _path = path;
            BaseName = string.Empty;
        }

        public string Path => _path;
        public string BaseName { get; init; }
        public string FileExtension { get; init; }
        public bool SupportsBackup { get; init; }
        public string ExternalPath { get; init; }
    }
    public record Specification
    {
        private readonly string _identifier;

        public Specification(XElement element) : this(element.Element(Namespaces.Default + "Identifier").Value) { }

        public Specification(string Identifier) { _identifier = Identifier; }

        public string Identifier { get => _identifier; init => _identifier = value; }

        /// <summary>
        /// Lets a Specification be deconstructed, as in var (id) = spec.
        /// </summary>
        public void Deconstruct(out string Identifier)
        {
            Identifier = this.Identifier;
        }
    }
}
