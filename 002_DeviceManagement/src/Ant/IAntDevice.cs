namespace DeviceManagement.Ant
{
    /// <summary>
    /// Defines interface to see information of AntFS devices
    /// </summary>
    public interface IAntDevice : IDevice
    {
        /// <summary>
        /// Gets Dorleren unit id to be used to interact with the device
        /// </summary>
        uint UnitId { get; }

        /// <summary>
        /// Gets Product model name
        /// </summary>
        string Model { get; }

        /// <summary>
        /// Gets manufacturer Id
        /// </summary>
        ushort MfgId { get; }

        /// <summary>
        /// Gets device type
        /// </summary>
        ushort AntDeviceType { get; }

        /// <summary>
        /// Gets pairing status of the device
        /// </summary>
        PairingStatus PairingStatus { get; }

        /// <summary>
        /// True if pairing is enabled on the device
        /// </summary>
        bool IsPairingEnabled { get; }

        /// <summary>
        /// True if there is new data for the device
        /// </summary>
        bool IsDataAvailable { get; }
    }
}
