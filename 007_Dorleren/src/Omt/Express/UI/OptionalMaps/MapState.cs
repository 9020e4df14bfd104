/*
 * Install state of a map, split between internal and removable storage.
 */
namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    public enum MapState
    {
        NotInstalled,
        InstalledInternal,
        InstalledRemovable,
        UpdateAvailableInternal,
        UpdateAvailableRemovable
    }
}
