/*
 * Filters for store listings, from all items and items already on the device to specific app
 * kinds.
 */
namespace Dorleren.Omt.Express.UI.Store
{
    public enum StoreFilterType
    {
        All,
        OnYourDevice,
        WatchFaces,
        Applications,
        Widgets,
        DataFields,
        MusicApps,
        Glances,
        Activities,
    }
}
