/*
 * Bike light button modes as ushort values, from Overdrive 0 through Flashing 4.
 */
namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    public enum BikelightButtonSettings : ushort
    {
        Overdrive,
        High,
        Medium,
        Low,
        Flashing
    }
}
