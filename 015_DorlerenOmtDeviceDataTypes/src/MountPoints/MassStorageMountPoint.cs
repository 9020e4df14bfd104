/*
 * Defines an external storage description and the mass-storage mount point.
 * ExternalStorageLocation holds a name, IDs, a format and a byte size range, and derives a widened
 * range for comparing against sizes from device XML: decimal gigabytes are restated as binary
 * gigabytes, then padded by one percent. MassStorageMountPoint adds a path and a volume GUID to
 * the base mount point fields, and its disconnected copy drops both but keeps the map SD card ID.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    [DataContract]
    public class ExternalStorageLocation
    {
        public const string MapStorageLocation = "Map";

        /// <summary>
        /// Defaults for the parameterless and three-argument constructors give a range of 0 to
        /// 32,000,000,000 bytes, which GetCalculatedSize widens to about 34.7 billion.
        /// </summary>
        private const long DefaultMaxSize = 32000000000L;
        private const long DefaultMinSize = 0L;

        [DataMember(Order = 0, Name = nameof(Name))]
        private readonly string m_name;
        [DataMember(Order = 1, Name = nameof(MassStorageId))]
        private readonly string m_massStorageId;
        [DataMember(Order = 2, Name = nameof(PortableDeviceId))]
        private readonly string m_portableDeviceId;
        [DataMember(Order = 3, Name = nameof(SupportedFormat))]
        private readonly string m_supportedFormat;
        [DataMember(Order = 4, Name = nameof(MinSize))]
        private readonly long m_minSize;
        [DataMember(Order = 5, Name = nameof(MaxSize))]
        private readonly long m_maxSize;

        public string Name => m_name;
        public string MassStorageId => m_massStorageId;
        public string PortableDeviceId => m_portableDeviceId;
        public string SupportedFormat => m_supportedFormat;
        public long MinSize => m_minSize;
        public long MaxSize => m_maxSize;

        // bugfix: 19502  calculate a min/max size to account for round off error when compaing device xml
        // to device reported capabilities.
        public long CalculatedMinSize => GetCalculatedSize(m_minSize, .99f);
        /// <summary>
        /// Padded by 1.01, mirroring the 0.99 on the lower bound, so this bound sits slightly above
        /// the converted XML value.
        /// </summary>
        public long CalculatedMaxSize => GetCalculatedSize(m_maxSize, 1.01f);

        public ExternalStorageLocation()
            : this(String.Empty, String.Empty, String.Empty, String.Empty, DefaultMinSize, DefaultMaxSize)
        {
        }

        public ExternalStorageLocation(string name, string massStorageId, string portableDeviceId)
            : this(name, massStorageId, portableDeviceId, String.Empty, DefaultMinSize, DefaultMaxSize)
        {
        }

        public ExternalStorageLocation(string name, string massStorageId, string portableDeviceId,
            string supportedFormat, long minSize, long maxSize)
        {
            m_name = name;
            m_massStorageId = massStorageId;
            m_portableDeviceId = portableDeviceId;
            m_supportedFormat = supportedFormat;
            m_minSize = minSize;
            m_maxSize = maxSize;
        }

        /// <summary>
        /// Divides by 1000 three times to get decimal gigabytes, multiplies by 1024 three times and
        /// then by the buffer, and truncates. Zero and exact powers of two are returned as is.
        /// Example: 16,000,000,000 is 16 GB, and 16 × 1,073,741,824 = 17,179,869,184, which times
        /// 0.99 gives about 17.0 billion.
        /// </summary>
        private static long GetCalculatedSize(long xmlBytes, float buffer)
        {
            if (xmlBytes == 0 || IsPowerOfTwo(xmlBytes))
                return xmlBytes;

            var gigabytes = xmlBytes / 1000.0 / 1000.0 / 1000.0;
            return (long) (gigabytes * 1024.0 * 1024.0 * 1024.0 * buffer);
        }

        /// <summary>
        /// Counts set bits from the low end and stops after a second one; exactly one set bit means
        /// a power of two. Zero and negative values skip the loop and give false. Example: 8 (1000)
        /// gives true; 12 (1100) reaches two bits and gives false.
        /// </summary>
        private static bool IsPowerOfTwo(long num)
        {
            var bits = 0;
            while (num > 0 && bits <= 1)
            {
                if ((num & 1) == 1)
                {
                    bits++;
                }
                num >>= 1;
            }

            return bits == 1;
        }
    }

    /// <summary>
    /// Path and VolumeGuid join hash and equality; MapSdCardId does not.
    /// </summary>
    [DataContract]
    public class MassStorageMountPoint : MountPoint
    {
        [DataMember(Order = 0, Name = nameof(Path))]
        private readonly string m_path;

        [DataMember(Order = 1, Name = nameof(VolumeGuid))]
        private readonly string m_volumeGuid;

        [DataMember(Order = 2, Name = nameof(MapSdCardId))]
        private readonly string m_mapSdCardId;

        public string Path => m_path;

        public string VolumeGuid => m_volumeGuid;

        public string MapSdCardId => m_mapSdCardId;

        public MassStorageMountPoint(uint unitId, string path, string volumeGuid, string mapSdCardId, bool isConnected = true) : base(unitId, MountType.MassStorage, isConnected)
        {
            m_path = path;
            m_volumeGuid = volumeGuid;
            m_mapSdCardId = mapSdCardId;
        }

        public override IMountPoint AsDisconnected()
        {
            // The new instance's constructor stamps ConnectionTime as DateTime.MinValue.
            return new MassStorageMountPoint(UnitId, String.Empty, String.Empty, MapSdCardId, false);
        }

        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            hash = 31 * hash + Path.GetHashCode();
            hash = 31 * hash + VolumeGuid.GetHashCode();
            return hash;
        }

        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var mp = value as MassStorageMountPoint;

            if (mp is null)
                return false;

            return BaseEquals(mp, comparison) && Path == mp.Path && VolumeGuid == mp.VolumeGuid;
        }
    }
}
