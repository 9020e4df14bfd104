using ANT_Managed_Library.ANTFS;

#nullable enable

namespace DeviceManagement.Ant
{
    /// <summary>
    /// Class for specifying device profile matching using the AntFS protocol
    /// </summary>
    public class AntSearchDevice
    {
        /// <summary>
        /// Class for specifying device profile matching using the AntFS protocol
        /// </summary>
        public AntSearchDevice(uint deviceID, ushort manufacturerID, ushort deviceType, bool? pairingBit = null, bool? newDataBit = null)
        {
            // A zero id, manufacturer or type means "any": its mask is cleared so that field is
            // not compared.
            var deviceParams = new ANTFS_DeviceParameters
            {
                DeviceID = deviceID,
                ManufacturerID = manufacturerID,
                DeviceType = deviceType
            };

            // An all-ones mask requires an exact match on a field, while a zero mask ignores it.
            var deviceMask = new ANTFS_DeviceParameters
            {
                DeviceID = deviceID != 0 ? uint.MaxValue : 0,
                ManufacturerID = manufacturerID != 0 ? ushort.MaxValue : (ushort)0,
                DeviceType = deviceType != 0 ? ushort.MaxValue : (ushort)0
            };

            // A null pairing bit leaves that bit unmasked, so devices match whatever the bit is.
            if (pairingBit.HasValue)
            {
                deviceParams.SetPairingBit(pairingBit.Value);
                // The mask bit is always set, so the bit is compared whichever value is
                // requested.
                deviceMask.SetPairingBit(true);
            }

            if (newDataBit.HasValue)
            {
                deviceParams.SetDataAvailableBit(newDataBit.Value);
                deviceMask.SetDataAvailableBit(true);
            }

            DeviceParams = deviceParams;
            DeviceMask = deviceMask;
        }

        /// <summary>
        /// The device parameters. 
        /// </summary>
        public ANTFS_DeviceParameters DeviceParams { get; }

        /// <summary>
        /// The device mask for profile matching. 
        /// </summary>
        public ANTFS_DeviceParameters DeviceMask { get; }
    }
}
