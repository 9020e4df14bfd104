/*
 * Describes one external storage location, such as an SD card, with its ids, its supported format
 * and the size range it accepts. The calculated sizes read the stated byte counts as decimal
 * gigabytes, convert them to binary gigabytes and then widen them by a small tolerance.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    /// <summary>
    /// Descriptor of the external storage location  
    /// </summary>
    [DataContract]
    public class ExternalStorageLocation
    {
        public const string MapStorageLocation = "Map";
        private const long DefaultMaxSize = 32000000000L; // 32 GB's
        private const long DefaultMinSize = 0L;

        [DataMember(Order = 0, Name = "Name")]
        private readonly string m_name;

        [DataMember(Order = 1, Name = "MassStorageId")]
        private readonly string m_massStorageId;

        [DataMember(Order = 2, Name = "PortableDeviceId")]
        private readonly string m_portableDeviceId;

        [DataMember(Order = 3, Name = "SupportedFormat")]
        private readonly string m_supportedFormat;

        [DataMember(Order = 4, Name = "MinSize")]
        private readonly long m_minSize;

        [DataMember(Order = 5, Name = "MaxSize")]
        private readonly long m_maxSize;

        public string Name { get { return m_name; } }
        public string MassStorageId { get { return m_massStorageId; } }
        public string PortableDeviceId { get { return m_portableDeviceId; } }
        public string SupportedFormat { get { return m_supportedFormat; } }
        public long MinSize { get { return m_minSize; } }
        public long MaxSize { get { return m_maxSize; } }

        /// <summary>
        /// The lower bound is scaled by 0.99 and the upper bound by 1.01, so sizes slightly past
        /// either converted limit still fall inside the range.
        /// </summary>
        public long CalculatedMinSize { get { return GetCalculatedSize(m_minSize, 0.99f); } }
        public long CalculatedMaxSize { get { return GetCalculatedSize(m_maxSize, 1.01f); } }

        /// <summary>
        /// default ctor
        /// </summary>
        public ExternalStorageLocation()
            : this(string.Empty, string.Empty, string.Empty, string.Empty, DefaultMinSize, DefaultMaxSize)
        {
        }

        public ExternalStorageLocation(string name, string massStorageId, string portableDeviceId)
            : this(name, massStorageId, portableDeviceId, string.Empty, DefaultMinSize, DefaultMaxSize)
        {
        }
        public ExternalStorageLocation(string name, string massStorageId, string portableDeviceId, string supportedFormat, long minSize, long maxSize)
        {
            m_name = name;
            m_massStorageId = massStorageId;
            m_portableDeviceId = portableDeviceId;
            m_supportedFormat = supportedFormat;
            m_minSize = minSize;
            m_maxSize = maxSize;
        }

        /// <summary>
        /// Zero and exact powers of two are returned unchanged, treated as already binary. Any
        /// other count is divided by 10^9 and multiplied by 2^30 and by the buffer. For example,
        /// the default 32,000,000,000 converts to 34,359,738,368, and the 1.01f buffer raises that
        /// to about 34.7 billion.
        /// </summary>
        private static long GetCalculatedSize(long xmlBytes, float buffer)
        {
            if (xmlBytes == 0 || IsPowerOfTwo(xmlBytes))
            {
                return xmlBytes;
            }

            return (long)(xmlBytes / 1000d / 1000d / 1000d * 1024d * 1024d * 1024d * buffer);
        }

        private static bool IsPowerOfTwo(long num)
        {
            int count = 0;
            // Counts set bits and stops once a second one is found; zero or negative input skips
            // the loop and gives false.
            for (; num > 0 && count <= 1; num >>= 1)
            {
                if ((num & 1) == 1)
                {
                    count += 1;
                }
            }
            return count == 1;
        }
    }
}
