/*
 * Describes one kind of data a device holds: its name, file location, transfer direction, spec
 * identifiers, backup flag, and named groups of string key/value extensions, all kept in private
 * fields serialized through data contracts. Each field is set in a constructor and read through
 * get-only properties. m_extensions is the one field that is not readonly, because the
 * lookup-taking constructor chains to the main one and then replaces it. Extensions are stored as
 * a list of ExtensionDataType and handed out as an ILookup rebuilt on every read. Equality and
 * hashing use only Name, FilePath and FileExtension, so instances differing in other fields count
 * as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Dorleren.Omt.Device.DataTypes
{
#pragma warning disable 612, 1591
    [DataContract]
    public class DeviceDataType : IEquatable<DeviceDataType>
    {
        /// <summary>
        /// One named group of string pairs, the stored form of one key in the Extensions lookup.
        /// Its setters are private, so only the constructor sets Name and Items, and Items keeps
        /// the very dictionary reference passed in.
        /// </summary>
        [DataContract]
        public class ExtensionDataType
        {
            [DataMember(Order = 0, Name = "Name")]
            public string Name { get; private set; }

            [DataMember(Order = 1, Name = "Items")]
            public Dictionary<string, string> Items { get; private set; }

            public ExtensionDataType(string name, Dictionary<string, string> items)
            {
                Name = name;
                Items = items;
            }
        }

        /// <summary>
        /// String comparisons such as == or string.Equals are ordinal and case-sensitive, so a name
        /// matches one of these only with identical case.
        /// </summary>
        public const string GolfScoreCard = "GOLF_SCORECARD";
        public const string IqWatchFace = "IQWatchFaces";
        public const string IqWidget = "IQWidgets";
        public const string IqMusicApp = "IQAudioContentApps";
        public const string IqWatchApp = "IQWatchApps";
        public const string IqDataField = "IQDataFields";
        public const string IqAppsConfiguration = "IQAppsConfiguration";
        public const string IqAppSettingsFile = "IQAppsSettingsFile";
        public const string Vehicle = "Vehicle";
        public const string Voice = "Voices";
        public const string DashCamVideos = "DashCamVideos";
        public const string FitBinary = "FITBinary";
        public const string SafetyCamera = "Safety_Cameras_PROM_Provider_1";
        public const string HuntingAudio = "HuntingAudio";
        public const string GeminiUpdate = "ManifestGmf";
        public const string MediaDataType = "MEDIA_TRACK";
        public const string AudiobookDataType = "MEDIA_AUDIOBOOK";
        public const string PodcastDataType = "MEDIA_PODCAST";
        public const string PlaylistDataType = "MEDIA_PLAYLIST";
        public const string ToyotaUpdate = "TOYTEXT";
        public const string DriveLog = "DriveLog";
        public const string EphemerisT1 = "EphemerisT1";
        public const string EphemerisSony = "EphemerisSony";
        public const string OAuthConfigDataType = "ConnectConfig";
        public const string PreProgrammedNamedMaps = "PreProgrammedNamedMaps";

        public static readonly IReadOnlyList<string> AsrDataTypes = new List<string>
        {
            "ASR",
            "ASR2",
            "OSAE_ASR",
            "OSPOI_ASR",
            "Foursquare_ASR2",
            "Foursquare_OSPOI_ASR"
        };

        /// <summary>
        /// Order fixes each member's position in serialized output, and Name fixes its element name
        /// apart from the field name. Fields can be renamed freely, but changing an Order or Name
        /// value changes the serialized form.
        /// </summary>
        [DataMember(Order = 0, Name = "Name")]
        private readonly string m_name;

        /// <summary>
        /// Relative path of appropriate device database file for this data type
        /// e.g. Volume_Label/Dorleren/Vehicle
        /// </summary>
        [DataMember(Order = 1, Name = "FilePath")]
        private readonly string m_filePath;

        /// <summary>
        /// File base for this data type stored on the device,
        /// e.g. Dorleren
        /// </summary>
        [DataMember(Order = 2, Name = "FileBase")]
        private readonly string m_fileBase;

        /// <summary>
        /// File extension for this data type (e.g. vmd)
        /// May be null.
        /// </summary>
        [DataMember(Order = 3, Name = "FileExtension")]
        private readonly string m_fileExtension;

        /// <summary>
        /// FileName of the dtlx file that correlates to this data type
        /// and essentially describes it.
        /// </summary>
        [DataMember(Order = 4, Name = "DtlxFilePath")]
        private readonly string m_dtlxFilePath;

        /// <summary>
        /// Set the device -> pc, pc ->, or both
        /// </summary>
        [DataMember(Order = 5, Name = "TransferDirection")]
        private readonly TransferDirectionType m_transferDirection;

        [DataMember(Order = 6, Name = "SpecID")]
        private readonly string m_specID;

        [DataMember(Order = 7, Name = "SpecSchema")]
        private readonly string m_specSchema;

        [DataMember(Order = 8, Name = "SupportsBackup")]
        private readonly bool m_supportsBackup;

        /// <summary>
        /// Left writable so the lookup-taking constructor can overwrite the empty list set by the
        /// constructor it chains to.
        /// </summary>
        [DataMember(Order = 9, Name = "Extensions")]
        private IEnumerable<ExtensionDataType> m_extensions;

        /// <summary>
        /// The name of the data type (e.g. Vehicle)
        /// </summary>
        public string Name { get { return m_name; } }

        /// <summary>
        /// Relative path of appropriate device database file for this data type
        /// e.g. Dorleren/Vehicle
        /// </summary>
        public string FilePath { get { return m_filePath; } }

        /// <summary>
        /// File base for this data type stored on the device,
        /// e.g. Dorleren
        /// </summary>
        public string FileBase { get { return m_fileBase; } }

        /// <summary>
        /// File extension for this data type (e.g. vmd)
        /// May be null.
        /// </summary>
        public string FileExtension { get { return m_fileExtension; } }

        /// <summary>
        /// FileName of the dtlx file that correlates to this data type
        /// and essentially describes it.
        /// </summary>
        public string DtlxFilePath { get { return m_dtlxFilePath; } }

        /// <summary>
        /// Set the device -> pc, pc ->, or both
        /// </summary>
        public TransferDirectionType TransferDirection { get { return m_transferDirection; } }

        public string SpecID { get { return m_specID; } }

        public string SpecSchema { get { return m_specSchema; } }

        public bool SupportsBackup { get { return m_supportsBackup; } }

        /// <summary>
        /// Pairs every item with its group's name, skipping null groups, and regroups by name, so
        /// groups sharing a name merge. Example: A{k1:v1}, B{k2:v2}, A{k3:v3} give ["A"] = k1, k3
        /// and ["B"] = k2, while ["C"] is an empty sequence rather than an error.
        /// </summary>
        public ILookup<string, KeyValuePair<string, string>> Extensions
        {
            get
            {
                return m_extensions
                    .Where(x => x != null)
                    .SelectMany(x => x.Items.Select(y => new { x.Name, pair = y }))
                    .ToLookup(z => z.Name, z => z.pair);
            }
        }

        /// <summary>
        /// Construct a DeviceDataType from it's parts
        /// Hash is based on name, filePath and fileExtension.
        /// </summary>
        public DeviceDataType(string name, string filePath, string fileBase, string fileExtension, string dtlxFilePath, TransferDirectionType transferDirection, string specId, string specSchema, bool supportsBackup, IEnumerable<ExtensionDataType> extensions = null)
        {
            m_name = name;
            m_filePath = filePath;
            m_fileBase = fileBase;
            // Trim('.') removes dots from both ends only: ".vmd" and "vmd." both become "vmd", and
            // "..." becomes "". Because FileExtension feeds Equals and GetHashCode, inputs ".vmd"
            // and "vmd" give equal instances.
            m_fileExtension = fileExtension != null ? fileExtension.Trim('.') : null;
            m_dtlxFilePath = dtlxFilePath;
            m_transferDirection = transferDirection;
            m_specID = specId;
            m_specSchema = specSchema;
            m_supportsBackup = supportsBackup;
            // A null argument becomes an empty list, so the Extensions getter has a sequence to
            // enumerate.
            m_extensions = extensions ?? new List<ExtensionDataType>();
        }

        /// <summary>
        /// Runs the main constructor first with no extensions, so the other fields get the same
        /// handling, including dot trimming, before the converted lookup replaces the list.
        /// </summary>
        public DeviceDataType(string name, string filePath, string fileBase, string fileExtension, string dtlxFilePath, TransferDirectionType transferDirection, string specId, string specSchema, bool supportsBackup, ILookup<String, KeyValuePair<String, String>> extensions)
            : this(name, filePath, fileBase, fileExtension, dtlxFilePath, transferDirection, specId, specSchema, supportsBackup)
        {
            m_extensions = ConvertExtensionLookupToList(extensions);
        }

        /// <summary>
        /// string.Equals compares ordinally and treats two nulls as equal. These are the same three
        /// fields GetHashCode mixes, so equal instances hash alike.
        /// </summary>
        public bool Equals(DeviceDataType other)
        {
            if (null == other)
            {
                return false;
            }

            return string.Equals(Name, other.Name) && string.Equals(FilePath, other.FilePath) && string.Equals(FileExtension, other.FileExtension);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DeviceDataType);
        }

        /// <summary>
        /// Starts at 1, then for each field multiplies by 31 and adds that field's hash, with null
        /// adding 0; overflow wraps silently. With all three fields null: 1·31 = 31, 31·31 = 961,
        /// 961·31 = 29791.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 1;
            hash = 31 * hash + (Name != null ? Name.GetHashCode() : 0);
            hash = 31 * hash + (FilePath != null ? FilePath.GetHashCode() : 0);
            hash = 31 * hash + (FileExtension != null ? FileExtension.GetHashCode() : 0);
            return hash;
        }

        /// <summary>
        /// Name is always written, even when null. The other strings appear only if they hold
        /// non-whitespace, and TransferDirection, SupportsBackup and extensions are never written.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.AppendLine("DeviceDataType {");
            builder.AppendLine("    Name: " + Name);
            if (!string.IsNullOrWhiteSpace(FilePath))
                builder.AppendLine("    FilePath: " + FilePath);
            if (!string.IsNullOrWhiteSpace(FileBase))
                builder.AppendLine("    FileBase: " + FileBase);
            if (!string.IsNullOrWhiteSpace(FileExtension))
                builder.AppendLine("    FileExtension: " + FileExtension);
            if (!string.IsNullOrWhiteSpace(DtlxFilePath))
                builder.AppendLine("    DtlxFilePath: " + DtlxFilePath);
            if (!string.IsNullOrWhiteSpace(SpecID))
                builder.AppendLine("    SpecID: " + SpecID);
            if (!string.IsNullOrWhiteSpace(SpecSchema))
                builder.AppendLine("    SpecSchema: " + SpecSchema);
            builder.AppendLine("}");
            return builder.ToString();
        }

        /// <summary>
        /// Builds one ExtensionDataType per lookup group. ToDictionary throws ArgumentException
        /// when a group holds a repeated key, such as ("k","v1") and ("k","v2").
        /// </summary>
        private static IEnumerable<ExtensionDataType> ConvertExtensionLookupToList(ILookup<String, KeyValuePair<String, String>> extensions)
        {
            var retval = new List<ExtensionDataType>();
            foreach (var group in extensions)
            {
                var ext = new ExtensionDataType(group.Key, group.ToDictionary(x => x.Key, x => x.Value));
                retval.Add(ext);
            }

            return retval;
        }
    }
#pragma warning restore 612, 1591
}
