using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// A map update (or reinstall) of the device as the map options list shows it: its name, under
    /// the map download label. The region of one update is not changed from this list.
    /// </summary>
    public class DisplayUpdate : IDisplayUpdate
    {
        public DisplayUpdate(DetailedMapUpdate mapUpdate, IClientDevice device)
        {
            MapUpdate = mapUpdate;
            DisplayName = mapUpdate.DeviceMapUpdate?.DisplayName ?? mapUpdate.ComputerMapUpdate?.DisplayName;
        }

        public bool CanChangeRegion => false;

        public string DisplayLabel => Resources.MapDownload;

        public string DisplayName { get; }

        public DetailedMapUpdate MapUpdate { get; }
    }
}
