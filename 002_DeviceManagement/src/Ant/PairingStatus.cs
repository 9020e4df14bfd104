using System.ComponentModel;

namespace DeviceManagement.Ant
{
    /// <summary>
    /// Device pairing status
    /// </summary>
    [DefaultValue(PairingNotNeeded)]
    public enum PairingStatus
    {
        /// <summary>
        /// Device is not in pairing mode
        /// </summary>
        PairingOff,

        /// <summary>
        /// Device is waiting for host to send request for pairing
        /// </summary>
        PairingOn,

        /// <summary>
        /// Pairing was already done on a device
        /// </summary>
        PairingNotNeeded,

        /// <summary>
        /// Pairing status is not known before first request to device
        /// </summary>
        PairingUnknown
    }
}
