/*
 * Identity of a unit: unit ID, device type, manufacturer, model, pairing status.
 */
namespace Dorleren.Omt.Device.DataTypes
{
    public interface IDeviceIdentifier
    {
        uint UnitID { get; }
        ushort DeviceType { get; }
        ushort ManufacturerID { get; }
        string Model { get; }
        PairingStatus PairingStatus { get; }
    }
}
