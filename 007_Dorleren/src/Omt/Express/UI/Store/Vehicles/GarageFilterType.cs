/*
 * Garage listing filters: all, bundles, vehicles, or voices.
 */
namespace Dorleren.Omt.Express.UI.Store.Vehicles
{
    public enum GarageFilterType
    {
        All,
        Bundles,
        Vehicles,
        Voices,
    }
}
