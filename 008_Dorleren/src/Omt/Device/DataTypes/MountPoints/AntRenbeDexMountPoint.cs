using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    /// <summary>
    /// Mount point for a device reached over ANT in Dorleren mode. It has the same shape as the
    /// ANT-FS mount point but uses a different MountType, so the two never compare equal.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DeviceIdentifier))]
    public class AntRenbeDexMountPoint : MountPoint
    {
        [DataMember(Order = 0, Name = "DeviceId")]
        private readonly IDeviceIdentifier m_deviceId;

        public IDeviceIdentifier DeviceId { get { return m_deviceId; } }

        /// <summary>
        /// A null deviceId throws when UnitID is read for the base constructor.
        /// </summary>
        public AntRenbeDexMountPoint(IDeviceIdentifier deviceId)
            : base(deviceId.UnitID, MountType.RenbeDexAnt, true)
        {
            m_deviceId = deviceId;
        }

        /// <summary>
        /// Returns itself, so this mount point keeps reporting itself as connected.
        /// </summary>
        public override IMountPoint AsDisconnected()
        {
            return this;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            hash = 31 * hash + DeviceId.GetHashCode();
            return hash;
        }

        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var mp = value as AntRenbeDexMountPoint;
            if (mp == null)
            {
                return false;
            }

            // Identifier values are compared member by member, with Model compared as a string by
            // value.
            return BaseEquals(mp, comparison)
                   && DeviceId.DeviceType.Equals(mp.DeviceId.DeviceType)
                   && DeviceId.ManufacturerID.Equals(mp.DeviceId.ManufacturerID)
                   && DeviceId.Model == mp.DeviceId.Model
                   && DeviceId.PairingStatus.Equals(mp.DeviceId.PairingStatus)
                   && DeviceId.UnitID.Equals(mp.DeviceId.UnitID);
        }
    }
}
