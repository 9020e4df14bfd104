using System.ComponentModel;

namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// Ant+ Device status.
    /// </summary>
    [DefaultValue(PairingStatus.PairingNotNeeded)]
    public enum PairingStatus
    {
        /// <summary>
        /// Ant+ off.  Pairing not needed.
        /// </summary>
        PairingOff = 0,
        /// <summary>
        /// Ant+ on.  Pairing not needed.
        /// </summary>
        PairingOn = 1,
        /// <summary>
        /// Pairing has been completed.
        /// </summary>
        PairingNotNeeded = 2,
        /// <summary>
        /// Pairing status unknown.  Device status should be queried when composing the object.
        /// </summary>
        PairingUnknown = 3,
        DEVICE_PAIRING_DUAL = 4
    }
}
