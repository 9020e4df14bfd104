/*
 * Immutable description of one update file on a device: part number, folder, file name, two-part
 * version and optional description, serialized through data contracts.
 * DeviceExtensions.BuildFullPath joins FilePath and FileName into the full path and returns null
 * if either is empty, and GetPromFiles matches that path against PROM file patterns.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes
{
    [DataContract]

    public class DeviceUpdateFile
    {
        /// <summary>
        /// The serialized members are these private readonly fields, each with an explicit name and
        /// order, so the contract does not depend on the field names and keeps this sequence.
        /// </summary>
        [DataMember(Order = 0, Name = "PartNumber")]
        private readonly string m_partNumber;

        [DataMember(Order = 1, Name = "FilePath")]
        private readonly string m_filePath;

        [DataMember(Order = 2, Name = "FileName")]
        private readonly string m_fileName;

        [DataMember(Order = 3, Name = "MajorVersion")]
        private readonly int m_majorVersion;

        [DataMember(Order = 4, Name = "MinorVersion")]
        private readonly int m_minorVersion;

        [DataMember(Order = 5, Name = "Description")]
        private readonly string m_description;

        public string PartNumber
        {
            get { return m_partNumber; }
        }

        public string FilePath
        {
            get { return m_filePath; }
        }

        public string FileName
        {
            get { return m_fileName; }
        }

        public int MajorVersion
        {
            get { return m_majorVersion; }
        }

        public int MinorVersion
        {
            get { return m_minorVersion; }
        }

        public string Description
        {
            get { return m_description; }
        }

        /// <summary>
        /// Return the combined version = Major*100 + Minor. Ex: Major = 2, Minor = 34 = 234
        /// </summary>
        public int CombinedVersion
        {
            // Example: major 3 and minor 5 give 305; comparing combined values orders by major,
            // then minor, only while minor stays below 100.
            get { return (MajorVersion * 100) + MinorVersion; }
        }

        /// <summary>
        /// Shorter overload that leaves Description null.
        /// </summary>
        public DeviceUpdateFile(string partNumber, string filePath, string fileName, int majorVersion, int minorVersion) :
            this(partNumber, filePath, fileName, majorVersion, minorVersion, null)
        {
        }

        public DeviceUpdateFile(string partNumber, string filePath, string fileName, int majorVersion, int minorVersion, string description)
        {
            m_partNumber = partNumber;
            m_filePath = filePath;
            m_fileName = fileName;
            m_majorVersion = majorVersion;
            m_minorVersion = minorVersion;
            m_description = description;
        }
    }
}
