namespace Dorleren.Omt.Device.DataTypes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;

    /// <summary>
    /// Data type object - corresponds to an entry in the Dorleren XML file.
    /// </summary>
    [DataContract]
    public class DeviceDataType : IEquatable<DeviceDataType>
    {
        /// <summary>
        /// GolfScoreCard
        /// </summary>
        public const string GolfScoreCard = "GOLF_SCORECARD";

        /// <summary>
        /// IQWatchFace
        /// </summary>
        public const string IqWatchFace = "IQWatchFaces";

        /// <summary>
        /// IQWidget
        /// </summary>
        public const string IqWidget = "IQWidgets";

        /// <summary>
        /// IQMusicApp
        /// </summary>
        public const string IqMusicApp = "IQAudioContentApps";

        /// <summary>
        /// IQWatchApp
        /// </summary>
        public const string IqWatchApp = "IQWatchApps";

        /// <summary>
        /// IQDataField
        /// </summary>
        public const string IqDataField = "IQDataFields";

        /// <summary>
        /// IqAppsConfigurationType when removing all apps
        /// </summary>
        public const string IqAppsConfiguration = "IQAppsConfiguration";

        /// <summary>
        /// IqAppsSettingsFile
        /// </summary>
        public const string IqAppSettingsFile = "IQAppsSettingsFile";

        /// <summary>
        /// Constant "Vehicle" represents the Vehicle data type
        /// </summary>
        public const string Vehicle = "Vehicle";

        /// <summary>
        /// Constant "Voice" represents the voices data type
        /// </summary>
        public const string Voice = "Voices";

        /// <summary>
        /// Constant "DashCamVideos" represents the DashCam videos data type
        /// </summary>
        public const string DashCamVideos = "DashCamVideos";

        /// <summary>
        /// Constant "FitBinary" represents the FitBinary data type
        /// </summary>
        public const string FitBinary = "FITBinary";

        /// <summary>
        /// Constant "PROM" represents the PROM data type
        /// </summary>
        public const string SafetyCamera = "Safety_Cameras_PROM_Provider_1";

        /// <summary>
        /// Name of the HuntingAudio. 
        /// </summary>
        public const string HuntingAudio = "HuntingAudio";

        /// <summary>
        /// GeminiUpdate data type.
        /// </summary>
        public const string GeminiUpdate = "ManifestGmf";

        /// <summary>
        /// Constant "MEDIA_TRACK" represents the MEDIA_TRACK data type
        /// </summary>
        public const string MediaDataType = "MEDIA_TRACK";

        /// <summary>
        /// Constant "MEDIA_AUDIOBOOK" represents the MEDIA_AUDIOBOOK data type
        /// </summary>
        public const string AudiobookDataType = "MEDIA_AUDIOBOOK";

        /// <summary>
        /// Constant "MEDIA_PODCAST" represents the MEDIA_PODCAST data type
        /// </summary>
        public const string PodcastDataType = "MEDIA_PODCAST";

        /// <summary>
        /// Constant "MEDIA_PLAYLIST" represents the MEDIA_PLAYLIST data type
        /// </summary>
        public const string PlaylistDataType = "MEDIA_PLAYLIST";

        /// <summary>
        /// Selrozo Update data type.
        /// </summary>
        public const string SelrozoUpdate = "TOYTEXT";

        /// <summary>
        /// DriveLog
        /// </summary>
        public const string DriveLog = "DriveLog";

        /// <summary>
        /// EphemerisT1
        /// </summary>
        public const string EphemerisT1 = "EphemerisT1";

        /// <summary>
        /// EphemerisSony
        /// </summary>
        public const string EphemerisSony = "EphemerisSony";

        /// <summary>
        /// AdjustmentType for OAuth configuration
        /// </summary>
        public const string OAuthConfigDataType = "ConnectConfig";

        /// <summary>
        /// Constant "PreProgrammedNamedMaps" represents a Pre-Programmed Named Maps update.
        /// </summary>
        public const string PreProgrammedNamedMaps = "PreProgrammedNamedMaps";

        /// <summary>
        /// List of all ASR fit data types. 
        /// </summary>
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
        /// Extension data as shown in the Dorleren XML File.
        /// </summary>
        [DataContract]
        public class ExtensionDataType
        {
            /// <summary>
            /// Name of the extension.
            /// </summary>
            [DataMember(Order = 0, Name = "Name")]
            public string Name { get; private set; }

            /// <summary>
            /// List of all extension items.
            /// </summary>
            [DataMember(Order = 1, Name = "Items")]
            public Dictionary<string, string> Items { get; private set; }

            /// <summary>
            /// COnstructor
            /// </summary>
            /// <param name="name">Name of the extension</param>
            /// <param name="items">List of items. These are keys and Value pairs of the Attributes and values.</param>
            public ExtensionDataType(string name, Dictionary<string, string> items)
            {
                Name = name;
                Items = items;
            }
        }

        /// <summary>
        /// Order and Name pin the serialized layout, so reordering or renaming these fields does
        /// not change stored data.
        /// </summary>
        [DataMember(Order = 0, Name = "Name")]
        private readonly string m_name;

        [DataMember(Order = 1, Name = "FilePath")]
        private readonly string m_filePath;

        [DataMember(Order = 2, Name = "FileBase")]
        private readonly string m_fileBase;

        [DataMember(Order = 3, Name = "FileExtension")]
        private readonly string m_fileExtension;

        [DataMember(Order = 4, Name = "DtlxFilePath")]
        private readonly string m_dtlxFilePath;

        [DataMember(Order = 5, Name = "TransferDirection")]
        private readonly TransferDirectionType m_transferDirection;

        [DataMember(Order = 6, Name = "SpecID")]
        private readonly string m_specID;

        [DataMember(Order = 7, Name = "SpecSchema")]
        private readonly string m_specSchema;

        [DataMember(Order = 8, Name = "SupportsBackup")]
        private readonly bool m_supportsBackup;

        /// <summary>
        /// Not readonly, because the ILookup constructor replaces the value set by the chained
        /// constructor. It is never null after either constructor runs.
        /// </summary>
        [DataMember(Order = 9, Name = "Extensions")]
        private IEnumerable<ExtensionDataType> m_extensions;
        
        /// <summary>
        /// Name of the data type, for instance Fitness.
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Path to the file to transfer.
        /// </summary>
        public string FilePath
        {
            get { return m_filePath; }
        }

        /// <summary>
        /// FileBase matches apply mask of the Dorleren xml. The mask matches up with the event ID of the transfer if it is set.
        /// </summary> 
        public string FileBase
        {
            get { return m_fileBase; }
        }

        /// <summary>
        /// File extension of the file to transfer.
        /// </summary>
        public string FileExtension
        {
            get { return m_fileExtension; }
        }

        /// <summary>
        /// Path to the DTL file associated with this transfer. This is used in the CreatedDTL.
        /// </summary>
        public string DtlxFilePath
        {
            get { return m_dtlxFilePath; }
        }

        /// <summary>
        /// Direction of the transfer either incoming or outbound.
        /// </summary>
        public TransferDirectionType TransferDirection
        {
            get { return m_transferDirection; }
        }

        /// <summary>
        /// Activity spec id.
        /// </summary>
        public string SpecID
        {
            get { return m_specID; }
        }

        /// <summary>
        /// Spec schema, for instance the courses schema.
        /// </summary>
        public string SpecSchema
        {
            get { return m_specSchema; }
        }

        /// <summary>
        /// This data type can be backed up.
        /// </summary>
        public bool SupportsBackup
        {
            get { return m_supportsBackup; }
        }

        /// <summary>
        /// List of extensions for a data type. Extensions are a key value pair of item name and item value.
        /// The ILookup is a tuple of ExtensionPath, "Attributes key, value pair" for all the attributes that are nested below the extension path in the Dorleren XML.
        /// For example
        /// <Extensions>
        ///     <BackupUI xmlns="http://www.vendor.example/xmlschemas/FitnessExtensions/BackupUI/v1">
        ///         <Activities name="Activities already on device"/>
        ///     </BackupUI>
        ///  </Extensions>
        /// Extension for the above would be {""FitnessExtensions/BackupUI/v1"", {name:Activities already on device}};
        /// </summary>
        public ILookup<string, KeyValuePair<string, string>> Extensions
        {
            // Rebuilt on every read and never cached. Null extension entries are skipped. Entries
            // that share a Name are merged under one key, so a name used twice yields the items of
            // both.
            get
            {
                return m_extensions
                        .Where(x => x != null)
                        .SelectMany(x => x.Items.Select(y => new { x.Name, y }))
                        .ToLookup(z => z.Name, z => z.y);
            }
        }

        /// <summary>
        /// DeviceDataType constructor which takes the extensions as a key value pair.
        /// </summary>
        /// <param name="name">name of the data type</param>
        /// <param name="filePath">location of the file to transfer</param>
        /// <param name="fileBase">if the filename was known, it would have this name</param>
        /// <param name="fileExtension">extension of the file</param>
        /// <param name="dtlxFilePath">location of DTLX file</param>
        /// <param name="transferDirection">direction of the transfer</param>
        /// <param name="specId">activity spec id</param>
        /// <param name="specSchema">in the event of a courses transfer, this is the courses schema</param>
        /// <param name="supportsBackup">true, if backup if supported for this type</param>
        /// <param name="extensions">a key, value pair list of extensions</param>
        public DeviceDataType(
           string name,
           string filePath,
           string fileBase,
           string fileExtension,
           string dtlxFilePath,
           TransferDirectionType transferDirection,
           string specId,
           string specSchema,
           bool supportsBackup,
           IEnumerable<ExtensionDataType> extensions = null)
        {
            m_name = name;
            m_filePath = filePath;
            m_fileBase = fileBase;
            // Leading and trailing dots are removed, so ".fit", "fit." and "fit" are all stored as
            // "fit". This matters for Equals and the hash, which compare the trimmed value. Null
            // stays null.
            m_fileExtension = fileExtension == null ? null : fileExtension.Trim('.');
            m_dtlxFilePath = dtlxFilePath;
            m_transferDirection = transferDirection;
            m_specID = specId;
            m_specSchema = specSchema;
            m_supportsBackup = supportsBackup;
            // An empty list takes the place of null, so the Extensions getter can enumerate
            // without a null check.
            m_extensions = extensions ?? new List<ExtensionDataType>();
        }

        /// <summary>
        /// DeviceDataType constructor which takes the extensions as an Lookup of <Garmxml name ,<Attribute Key, Attribute Value>> of a element.       
        /// </summary>
        /// <param name="name">name of the data type</param>
        /// <param name="filePath">location of the file to transfer</param>
        /// <param name="fileBase">if the filename was known, it would have this name</param>
        /// <param name="fileExtension">extension of the file</param>
        /// <param name="dtlxFilePath">location of DTLX file</param>
        /// <param name="transferDirection">direction of the transfer</param>
        /// <param name="specId">activity spec id</param>
        /// <param name="specSchema">in the event of a courses transfer, this is the courses schema</param>
        /// <param name="supportsBackup">true, if backup if supported for this type</param>
        /// <param name="extensions">a key, value pair list of extensions</param>
        public DeviceDataType(
            string name,
            string filePath,
            string fileBase,
            string fileExtension,
            string dtlxFilePath,
            TransferDirectionType transferDirection,
            string specId,
            string specSchema,
            bool supportsBackup,
            ILookup<string, KeyValuePair<string,string>> extensions)
            :this(name, filePath, fileBase, fileExtension, dtlxFilePath, transferDirection, specId, specSchema, supportsBackup)
        {   
            // Runs after the chained constructor, overwriting its empty list with the converted
            // lookup.
            m_extensions = ConvertExtensionLookupToList(extensions);
        }
        
        /// <summary>
        /// Checks if another object is equal to this instance.
        /// </summary>
        /// <param name="other">the other object to compare</param>
        /// <returns>true if equal</returns>
        public bool Equals(DeviceDataType other)
        {
            // Equality uses only Name, FilePath and FileExtension. Two types that differ only in
            // direction, spec or extensions count as equal, and GetHashCode keys on the same three
            // values to stay consistent.
            return other != null &&
                   string.Equals(Name, other.Name) &&
                   string.Equals(FilePath, other.FilePath) &&
                   string.Equals(FileExtension, other.FileExtension);
        }

        /// <summary>
        /// Checks if the obj contains this instance.
        /// </summary>
        /// <param name="obj">the other object to compare, not null</param>
        /// <returns>true if equal</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as DeviceDataType);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>the hash code</returns>
        public override int GetHashCode()
        {
            // This is the usual 31-multiplier combine over the same fields Equals uses, with 0 for
            // null. For example, all three null gives 31*(31*(31*1)) = 29791. Arithmetic is
            // unchecked by default, so overflow wraps and does not throw.
            int hash = 1;
            hash = 31 * hash + (Name != null ? Name.GetHashCode() : 0);
            hash = 31 * hash + (FilePath != null ? FilePath.GetHashCode() : 0);
            hash = 31 * hash + (FileExtension != null ? FileExtension.GetHashCode() : 0);
            return hash;
        }

        /// <summary>
        /// Returns a human readable representation of this instance.
        /// </summary>
        /// <returns>the human readable String</returns>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.AppendLine("DeviceDataType {");
            builder.AppendLine("    Name: " + Name);

            // Blank optional fields are left out so the output lists only the values that are set.
            // Name is always printed, even when empty.
            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                builder.AppendLine("    FilePath: " + FilePath);
            }

            if (!string.IsNullOrWhiteSpace(FileBase))
            {
                builder.AppendLine("    FileBase: " + FileBase);
            }

            if (!string.IsNullOrWhiteSpace(FileExtension))
            {
                builder.AppendLine("    FileExtension: " + FileExtension);
            }

            if (!string.IsNullOrWhiteSpace(DtlxFilePath))
            {
                builder.AppendLine("    DtlxFilePath: " + DtlxFilePath);
            }

            if (!string.IsNullOrWhiteSpace(SpecID))
            {
                builder.AppendLine("    SpecID: " + SpecID);
            }

            if (!string.IsNullOrWhiteSpace(SpecSchema))
            {
                builder.AppendLine("    SpecSchema: " + SpecSchema);
            }

            builder.AppendLine("}");

            return builder.ToString();
        }

        /// <summary>
        /// Turns each lookup group into one ExtensionDataType. The group key becomes the Name, and
        /// the attribute pairs become the Items.
        /// </summary>
        private static IEnumerable<ExtensionDataType> ConvertExtensionLookupToList(ILookup<string, KeyValuePair<string, string>> extensions)
        {
            var listExtensions = new List<ExtensionDataType>();
            foreach(var extensionPair in extensions)
            {
                // ToDictionary throws ArgumentException if a group repeats an attribute key, so
                // each attribute name must appear only once under one extension name.
                var extensionDataType = new ExtensionDataType(
                    extensionPair.Key,
                    extensionPair.ToDictionary(x => x.Key, y => y.Value));

                listExtensions.Add(extensionDataType);
            }

            return listExtensions;
        }
    }
}
