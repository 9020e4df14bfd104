/*
 * Base for the mount point classes. It holds the unit id, transport type, connection flag and
 * connection moment, and supplies hashing and the shared part of equality. Subclasses add their
 * own identifying fields, override Equals(IMountPoint, MountPointComparison) to call BaseEquals
 * before comparing those fields, and supply AsDisconnected. The KnownType list lets the data
 * contract serializer restore the listed subclasses through a MountPoint-typed member.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    [DataContract]
    [KnownType(typeof(MassStorageMountPoint))]
    [KnownType(typeof(PortableDeviceMountPoint))]
    [KnownType(typeof(AntRenbeDexMountPoint))]
    [KnownType(typeof(UsbRenbeDexMountPoint))]
    [KnownType(typeof(UnreferencedVolumeMountPoint))]
    [KnownType(typeof(UnknownMountPoint))]
    public abstract class MountPoint : IMountPoint, IEquatable<IMountPoint>
    {
        [DataMember(Order = 0, Name = "UnitId")]
        private readonly uint m_unitId;

        [DataMember(Order = 1, Name = "MountType")]
        private readonly MountType m_mountType;

        [DataMember(Order = 2, Name = "IsConnected")]
        private readonly bool m_isConnected;

        /// <summary>
        /// Serialized under the contract name SessionNumber. The Name string, not the field name,
        /// binds this value in serialized data, so that string must not change.
        /// </summary>
        [DataMember(Order = 3, Name = "SessionNumber")]
        private readonly DateTime m_creationTime;

        public abstract IMountPoint AsDisconnected();
        public abstract bool Equals(IMountPoint value, MountPointComparison comparison);

        public uint UnitId
        {
            get { return m_unitId; }
        }

        public MountType MountType
        {
            get { return m_mountType; }
        }

        public bool IsConnected
        {
            get { return m_isConnected; }
        }

        public DateTime ConnectionTime
        {
            get { return m_creationTime; }
        }

        protected MountPoint(uint unitId, MountType mountType, bool isConnected)
        {
            m_unitId = unitId;
            m_mountType = mountType;
            m_isConnected = isConnected;
            // A connected mount point stamps the current UTC time and a disconnected one uses
            // DateTime.MinValue, so two connected mount points for the same unit made at different
            // moments differ under the default comparison.
            m_creationTime = isConnected ? DateTime.UtcNow : DateTime.MinValue;
        }

        /// <summary>
        /// Mixes in ConnectionTime and IsConnected, so hashes agree only with the default
        /// comparison; mount points that are equal when those values are ignored can still hash
        /// differently.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 1;
            hash = 31 * hash + UnitId.GetHashCode();
            hash = 31 * hash + MountType.GetHashCode();
            hash = 31 * hash + IsConnected.GetHashCode();
            hash = 31 * hash + ConnectionTime.GetHashCode();
            return hash;
        }

        public bool Equals(IMountPoint other)
        {
            return Equals(other, MountPointComparison.Default);
        }
        
        /// <summary>
        /// An argument that is not an IMountPoint becomes null, and the subclasses then return
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as IMountPoint, MountPointComparison.Default);
        }

        protected bool BaseEquals(IMountPoint value, MountPointComparison comparison)
        {
            if (value == null)
            {
                return false;
            }

            bool equals = UnitId.Equals(value.UnitId) && MountType.Equals(value.MountType);

            // IgnoreConnectionTime lets mount points made at different moments match.
            // IgnoreConnectionStatus lets a connected mount point match a disconnected one,
            // provided the subclass fields also agree.
            if (!comparison.HasFlag(MountPointComparison.IgnoreConnectionTime))
            {
                equals = equals && ConnectionTime.Equals(value.ConnectionTime);
            }

            if (!comparison.HasFlag(MountPointComparison.IgnoreConnectionStatus))
            {
                equals = equals && IsConnected.Equals(value.IsConnected);
            }
            
            return equals;
        }
    }

    /// <summary>
    /// Extensions relating to IMountPoint, because we don't want to put these things on the interface.
    /// </summary>
    public static class MountPointExtensions
    {
        /// <summary>
        /// This mount point is an Ant mount point of some kind
        /// </summary>
        public static bool IsAnt( this IMountPoint mp )
        {
            // Covers both the ANT-FS and the ANT Dorleren-mode transports.
            return mp.MountType == MountType.AntFS || mp.MountType == MountType.RenbeDexAnt;
        }

        /// <summary>
        /// Reads MountType straight from the argument, as IsAnt does, so a null mount point throws.
        /// </summary>
        public static bool IsRenbeDex( this IMountPoint mp )
        {
            // Covers both the ANT and the USB variants of Dorleren mode.
            return mp.MountType == MountType.RenbeDexAnt || mp.MountType == MountType.RenbeDexUsb;
        }
    }
}
