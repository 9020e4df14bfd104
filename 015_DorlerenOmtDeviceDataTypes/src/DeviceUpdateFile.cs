/*
 * Immutable description of one update file, with its part number, folder, file name and major and
 * minor version. DataContract serialization reads and writes it through its private fields.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// Denotes the DeviceUpdateFile node from the device description file.
    /// </summary>
    [DataContract]
    public class DeviceUpdateFile
    {
        /// <summary>
        /// Explicit Name and Order fix the serialized element names and their sequence to the
        /// property names rather than the m_ field names, so renaming a field keeps the format.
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

        /// <summary>Product number.</summary>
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
        /// <summary>
        /// No argument is checked, so FilePath or FileName may be null or empty; BuildFullPath then
        /// returns null for the full path.
        /// </summary>
        public DeviceUpdateFile(string partNumber, string filePath, string fileName, int majorVersion, int minorVersion)
        {
            m_partNumber = partNumber;
            m_filePath = filePath;
            m_fileName = fileName;
            m_majorVersion = majorVersion;
            m_minorVersion = minorVersion;
        }
    }
}
