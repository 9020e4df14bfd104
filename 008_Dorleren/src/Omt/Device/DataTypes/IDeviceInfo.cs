/*
 * Adds the firmware part number to a mountable device identity.
 */
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Device.DataTypes
{
    public interface IDeviceInfo : IDeviceIdentifier, IMountable
    {
        string FirmwarePartNumber { get; }
    }
}
