/*
 * Ranks ANT stick states in rising numbers, from unknown and disconnected to connected and
 * available.
 */
namespace Dorleren.Omt.Device.DataTypes
{
    public enum AntStickStatus
    {
        Unknown = 0,
        Disconnected=1,
        ConnectedUnknown=2,
        ConnectedUnavailable=3,
        ConnectedAvailable=4
    }
}
