/*
 * Always built connected, and it stays connected because AsDisconnected returns the same instance.
 * Equality compares every identifier field rather than the identifier reference.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    /// <summary>
    /// Mount point for a unit reached over ANT in Dorleren mode. It carries the whole device
    /// identifier, and the identifier's unit ID becomes the base UnitId.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DeviceIdentifier))]
    public class AntRenbeDexMountPoint : MountPoint
    {
        /// <summary>
        /// The field is typed as an interface; the class's KnownType attribute lets a
        /// DeviceIdentifier be serialized here.
        /// </summary>
        [DataMember(Order = 0, Name = nameof(DeviceId))]
        private readonly IDeviceIdentifier m_deviceId;

        public IDeviceIdentifier DeviceId => m_deviceId;

        /// <summary>
        /// deviceId is read before the body runs, so null throws; the connection is fixed as true
        /// and stamped with UtcNow.
        /// </summary>
        public AntRenbeDexMountPoint(IDeviceIdentifier deviceId) : base(deviceId.UnitID, MountType.RenbeDexAnt, true)
        {
            m_deviceId = deviceId;
        }

        /// <summary>
        /// IsConnected stays true and ConnectionTime keeps its first stamp.
        /// </summary>
        public override IMountPoint AsDisconnected()
        {
            return this;
        }

        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            hash = 31 * hash + DeviceId.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Any other mount point type compares unequal, even with the same unit ID.
        /// </summary>
        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var mp = value as AntRenbeDexMountPoint;

            if (mp is null)
                return false;

            return BaseEquals(mp, comparison) &&
                DeviceId.DeviceType == mp.DeviceId.DeviceType &&
                DeviceId.ManufacturerID == mp.DeviceId.ManufacturerID &&
                DeviceId.Model == mp.DeviceId.Model &&
                DeviceId.PairingStatus == mp.DeviceId.PairingStatus &&
                DeviceId.UnitID == mp.DeviceId.UnitID;
        }
    }
}
