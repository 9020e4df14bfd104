using System.ComponentModel;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// Basic identity, firmware part number and current mount point.
    /// </summary>
    public interface IDeviceInfo : IDeviceIdentifier, IMountable
    {
        string FirmwarePartNumber { get; }
    }

    /// <summary>
    /// Marks PairingNotNeeded as the default even though its value is 2, not 0.
    /// </summary>
    [DefaultValue(PairingNotNeeded)]
    public enum PairingStatus
    {
        PairingOff = 0,
        PairingOn = 1,
        PairingNotNeeded = 2,
        PairingUnknown = 3
    }

    /// <summary>
    /// Values that represent FileDataType settings.
    /// </summary>
    /// <remarks>
    /// This is a placeholder type to ensure that the OAL can be passed a string read from DeviceXml.
    /// The OmtOal.Device can then safely convert strings to Enums without risk of NullReferenceExceptions
    /// caused by casting a ushort as a FileDataType.
    /// </remarks>
    public enum StorageLocation
    {
        /// <summary>
        /// Explicit values let strings from device XML be mapped to enum members by name.
        /// </summary>
        Internal = 0,
        Sd = 1,
        Media = 2,
    }
}
