/*
 * Abstract base for connection endpoints, with three concrete kinds and two classification
 * helpers. The base stores the unit ID, mount type, connected flag and a UTC connection time fixed
 * at construction. It supplies hashing and the shared part of equality; each subclass adds its
 * identifying strings, extends the hash, and narrows Equals to its own type before calling
 * BaseEquals. In this file AsDisconnected builds a new instance with connected false, which resets
 * ConnectionTime to MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    /// <summary>
    /// Each KnownType lets DataContractSerializer accept that subclass where a MountPoint or
    /// IMountPoint is declared; a new subclass needs an entry here, or serializing it through the
    /// base fails.
    /// </summary>
    [DataContract]
    [KnownType(typeof(MassStorageMountPoint))]
    [KnownType(typeof(PortableDeviceMountPoint))]
    [KnownType(typeof(AntRenbeDexMountPoint))]
    [KnownType(typeof(UsbRenbeDexMountPoint))]
    [KnownType(typeof(UnreferencedVolumeMountPoint))]
    public abstract class MountPoint : IMountPoint
    {
        [DataMember(Order = 0, Name = nameof(UnitId))]
        private readonly uint m_unitId;

        [DataMember(Order = 1, Name = nameof(MountType))]
        private readonly MountType m_mountType;

        [DataMember(Order = 2, Name = nameof(IsConnected))]
        private readonly bool m_isConnected;

        /// <summary>
        /// Serialized under SessionNumber rather than the property name, so changing this string
        /// stops earlier serialized data from matching.
        /// </summary>
        [DataMember(Order = 3, Name = "SessionNumber")]
        private readonly DateTime m_creationTime;

        public abstract IMountPoint AsDisconnected();

        public abstract bool Equals(IMountPoint value, MountPointComparison comparison);

        public uint UnitId => m_unitId;
        public MountType MountType => m_mountType;
        public bool IsConnected => m_isConnected;
        public DateTime ConnectionTime => m_creationTime;

        /// <summary>
        /// Connected instances are stamped with DateTime.UtcNow and disconnected ones with
        /// DateTime.MinValue, so two connected mount points for one device created at different
        /// moments differ under Default comparison.
        /// </summary>
        protected MountPoint(uint unitId, MountType mountType, bool isConnected)
        {
            m_unitId = unitId;
            m_mountType = mountType;
            m_isConnected = isConnected;
            m_creationTime = isConnected ? DateTime.UtcNow : DateTime.MinValue;
        }

        /// <summary>
        /// Combines the four base fields with a multiplier of 31, wrapping on overflow in the
        /// default unchecked context; subclasses start from this value. Connection time and status
        /// are always hashed, so this hash matches only Default equality, which is what
        /// Equals(object) uses.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 1;
            hash = 31 * hash + UnitId.GetHashCode();
            hash = 31 * hash + MountType.GetHashCode();
            hash = 31 * hash + IsConnected.GetHashCode();
            hash = 31 * hash + ConnectionTime.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Uses Default comparison, which checks every base field, time and status included.
        /// </summary>
        public bool Equals(IMountPoint other)
        {
            return Equals(other, MountPointComparison.Default);
        }

        /// <summary>
        /// A non-mount-point argument becomes null after the cast, and each shown override then
        /// returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as IMountPoint, MountPointComparison.Default);
        }

        /// <summary>
        /// Called by each override after it has checked the argument's type. Unit ID and mount type
        /// must always match; time and status are compared unless their flag is set. Example: a
        /// connected UsbRenbeDexMountPoint and its AsDisconnected copy differ under Default, and
        /// still differ with both ignore flags because the copy's UsbId is empty.
        /// </summary>
        protected bool BaseEquals(IMountPoint value, MountPointComparison comparison)
        {
            if (value is null)
                return false;

            var result = UnitId == value.UnitId &&
                         MountType == value.MountType;

            if (!comparison.HasFlag(MountPointComparison.IgnoreConnectionTime))
                result = result && ConnectionTime == value.ConnectionTime;

            if (!comparison.HasFlag(MountPointComparison.IgnoreConnectionStatus))
                result = result && IsConnected == value.IsConnected;

            return result;
        }
    }

    /// <summary>
    /// These helpers read only MountType, and a null receiver throws on that access.
    /// </summary>
    public static class MountPointExtensions
    {
        /// <summary>
        /// Checks the <see cref="MountType"/> property for Ant based connections.
        /// </summary>
        /// <param name="mp">An instance of a <see cref="IMountPoint"/>.</param>
        /// <returns>True if <see cref="MountType"/> is <see cref="MountType.AntFS"/> or <see cref="MountType.RenbeDexAnt"/>.</returns>
        public static bool IsAnt(this IMountPoint mp)
        {
            // RenbeDexAnt belongs to this group and also to IsRenbeDex.
            return mp.MountType == MountType.AntFS || mp.MountType == MountType.RenbeDexAnt;
        }

        /// <summary>
        /// Checks the <see cref="MountType"/> property for gamin mode based connections.
        /// </summary>
        /// <param name="mp">An instance of a <see cref="IMountPoint"/>.</param>
        /// <returns>True if <see cref="MountType"/> is <see cref="MountType.RenbeDexAnt"/> or <see cref="MountType.RenbeDexUsb"/>.</returns>
        public static bool IsRenbeDex(this IMountPoint mp)
        {
            return mp.MountType == MountType.RenbeDexAnt || mp.MountType == MountType.RenbeDexUsb;
        }
    }

    /// <summary>
    /// Beyond the base fields, only PortableDeviceId joins hash and equality.
    /// </summary>
    [DataContract]
    public class PortableDeviceMountPoint : MountPoint
    {
        [DataMember(Order = 0, Name = nameof(PortableDeviceId))]
        private readonly string m_portableDeviceId;

        [DataMember(Order = 1, Name = nameof(MapSdCardId))]
        private readonly string m_mapSdCardId;

        /// <summary>
        /// OSX only.
        /// </summary>
        [DataMember(Order = 2, Name = nameof(MediaVolumeId))]
        private readonly string m_mediaVolumeId;

        public string PortableDeviceId => m_portableDeviceId;

        public string MapSdCardId => m_mapSdCardId;

        /// <summary>
        /// OSX only.
        /// </summary>
        public string MediaVolumeId => m_mediaVolumeId;

        public PortableDeviceMountPoint(uint unitId, string portableDeviceId, bool isConnected = true) : base(unitId, MountType.PortableDevice, isConnected)
        {
            m_portableDeviceId = portableDeviceId;
        }

        public override IMountPoint AsDisconnected()
        {
            // Keeps PortableDeviceId, unlike the other kinds in this file, which clear their
            // identifier; ConnectionTime resets to MinValue.
            return new PortableDeviceMountPoint(UnitId, PortableDeviceId, false);
        }

        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            hash = 31 * hash + PortableDeviceId.GetHashCode();
            return hash;
        }

        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var mp = value as PortableDeviceMountPoint;

            if (mp is null)
                return false;

            return BaseEquals(mp, comparison) && PortableDeviceId == mp.PortableDeviceId;
        }
    }

    /// <summary>
    /// Keyed by volume GUID; MapSdCardId is carried along but left out of hash and equality.
    /// </summary>
    [DataContract]
    public class UnreferencedVolumeMountPoint : MountPoint
    {
        [DataMember(Order = 1, Name = nameof(VolumeGuid))]
        private readonly string m_volumeGuid;

        [DataMember(Order = 2, Name = nameof(MapSdCardId))]
        private readonly string m_mapSdCardId;

        public string VolumeGuid => m_volumeGuid;

        public string MapSdCardId => m_mapSdCardId;

        public UnreferencedVolumeMountPoint(uint unitId, string volumeGuid, string mapSdCardId, bool isConnected = true) : base(unitId, MountType.UnreferencedVolume, isConnected)
        {
            m_volumeGuid = volumeGuid;
            m_mapSdCardId = mapSdCardId;
        }

        public override IMountPoint AsDisconnected()
        {
            // Clears the GUID but keeps the map SD card ID, so the copy differs from the original
            // even when the connection fields are ignored.
            return new UnreferencedVolumeMountPoint(UnitId, string.Empty, m_mapSdCardId, false);
        }

        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            hash = 31 * hash + VolumeGuid.GetHashCode();
            return hash;
        }

        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var mp = value as UnreferencedVolumeMountPoint;

            if (mp is null)
                return false;

            return BaseEquals(mp, comparison) && VolumeGuid == mp.VolumeGuid;
        }
    }

    /// <summary>
    /// Mount point for a Dorleren mode connection over USB.
    /// </summary>
    [DataContract]
    public class UsbRenbeDexMountPoint : MountPoint
    {
        [DataMember(Order = 0, Name = nameof(UsbId))]
        private readonly string m_usbId;

        public string UsbId => m_usbId;

        /// <summary>
        /// Connected by default; UsbId joins hash and equality.
        /// </summary>
        public UsbRenbeDexMountPoint(uint unitId, string usbId, bool isConnected = true) : base(unitId, MountType.RenbeDexUsb, isConnected)
        {
            m_usbId = usbId;
        }

        public override IMountPoint AsDisconnected()
        {
            // With UsbId emptied, the copy equals only other disconnected copies for the same
            // unit.
            return new UsbRenbeDexMountPoint(UnitId, String.Empty, false);
        }

        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            hash = 31 * hash + UsbId.GetHashCode();
            return hash;
        }

        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var mp = value as UsbRenbeDexMountPoint;

            if (mp is null)
                return false;

            return BaseEquals(mp, comparison) && UsbId == mp.UsbId;
        }
    }
}
