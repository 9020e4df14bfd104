/*
 * Automatic bike-light modes, stored as ushort values 0 and 1.
 */
namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    public enum BikelightAutoSettings : ushort
    {
        Deceleration = 0,
        PowerConservation = 1
    }
}
