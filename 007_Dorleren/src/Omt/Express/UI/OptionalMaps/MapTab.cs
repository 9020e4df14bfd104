/*
 * Map list tabs: internal storage, SD card, or computer.
 */
namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    public enum MapTab
    {
        Internal,
        Sd,
        Computer
    }
}
