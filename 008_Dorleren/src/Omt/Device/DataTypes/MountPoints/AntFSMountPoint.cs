/*
 * Mount point for a device reached over ANT-FS, identified by a full device identifier rather than
 * a path. It is always created connected and stays that way, because AsDisconnected returns the
 * same instance.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    [DataContract]
    [KnownType(typeof(DeviceIdentifier))]
    public class AntFSMountPoint : MountPoint
    {
        [DataMember(Order = 0, Name = "DeviceId")]
        private readonly IDeviceIdentifier m_deviceId;

        public IDeviceIdentifier DeviceId { get { return m_deviceId; } }

        /// <summary>
        /// The identifier must not be null, because its UnitID is read before the constructor body
        /// runs.
        /// </summary>
        public AntFSMountPoint(IDeviceIdentifier deviceId)
            : base(deviceId.UnitID, MountType.AntFS, true)
        {
            m_deviceId = deviceId;
        }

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
            var mp = value as AntFSMountPoint;
            if (mp == null)
            {
                return false;
            }

            // Two mount points match only when the base fields and all five identifier values
            // agree, so the same unit with a changed pairing status compares unequal.
            return BaseEquals(mp, comparison)
                && DeviceId.DeviceType.Equals(mp.DeviceId.DeviceType)
                && DeviceId.ManufacturerID.Equals(mp.DeviceId.ManufacturerID)
                && DeviceId.Model == mp.DeviceId.Model
                && DeviceId.PairingStatus.Equals(mp.DeviceId.PairingStatus)
                && DeviceId.UnitID.Equals(mp.DeviceId.UnitID);
        }
    }
}
