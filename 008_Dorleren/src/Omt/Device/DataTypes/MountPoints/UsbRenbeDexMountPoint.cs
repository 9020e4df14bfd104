/*
 * Adds a USB id to the base mount point fields and uses it in hashing and equality, so the same
 * unit on a different USB id counts as a different mount point.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    /// <summary>
    /// Mount point for a device in Dorleren mode over USB, identified by its USB id.
    /// </summary>
    [DataContract]
    public class UsbRenbeDexMountPoint : MountPoint
    {
        [DataMember(Order = 0, Name = "UsbId")]
        private readonly string m_usbId;

        public string UsbId { get { return m_usbId; } }

        public UsbRenbeDexMountPoint(uint unitId, string usbId)
            : base(unitId, MountType.RenbeDexUsb, true)
        {
            m_usbId = usbId;
        }

        /// <summary>
        /// Private path for AsDisconnected and the only way to get a disconnected instance.
        /// </summary>
        private UsbRenbeDexMountPoint(uint unitId, string usbId, bool isConnected)
            : base(unitId, MountType.RenbeDexUsb, isConnected)
        {
            m_usbId = usbId;
        }

        public override IMountPoint AsDisconnected()
        {
            // Blanks the USB id and clears the connection flag, so the copy has ConnectionTime
            // DateTime.MinValue and equals any other disconnected copy of the same unit.
            return new UsbRenbeDexMountPoint(UnitId, string.Empty, false);
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            hash = 31 * hash + UsbId.GetHashCode();
            return hash;
        }

        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var mp = value as UsbRenbeDexMountPoint;
            if (mp == null)
            {
                return false;
            }

            return BaseEquals(mp, comparison)
                   && UsbId == mp.UsbId;
        }
    }
}
