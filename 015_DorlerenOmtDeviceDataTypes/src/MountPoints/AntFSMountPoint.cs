/*
 * Mount point of the AntFS mount type, identified by a stored device identifier whose unit ID is
 * also passed to the base class. The identifier is an interface, so its concrete DeviceIdentifier
 * type is declared as known for serialization.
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

        public IDeviceIdentifier DeviceId => m_deviceId;

        public AntFSMountPoint(IDeviceIdentifier deviceId)
            : base(deviceId.UnitID, MountType.AntFS, true)
        {
            m_deviceId = deviceId;
        }

        /// <summary>
        /// Returns the same instance, so disconnecting leaves this mount point unchanged.
        /// </summary>
        public override IMountPoint AsDisconnected()
        {
            return this;
        }

        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            hash = (31 * hash) + DeviceId.GetHashCode();
            return hash;
        }

        /// <summary>
        /// A null value or a value of another type is unequal. Otherwise the base comparison and
        /// all five identifier fields must match.
        /// </summary>
        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var local = value as AntFSMountPoint;

            return local != null && BaseEquals(local, comparison) &&
                DeviceId.DeviceType == local.DeviceId.DeviceType &&
                DeviceId.ManufacturerID == local.DeviceId.ManufacturerID &&
                DeviceId.Model == local.DeviceId.Model &&
                DeviceId.PairingStatus == local.DeviceId.PairingStatus &&
                DeviceId.UnitID == local.DeviceId.UnitID;
        }
    }
}
