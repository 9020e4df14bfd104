/*
 * The values that identify one device: unit id, type, manufacturer, model and pairing.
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
