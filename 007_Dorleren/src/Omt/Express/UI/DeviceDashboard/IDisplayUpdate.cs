/*
 * Display data for a map update: a label, a name, whether the region can change, and the
 * underlying DetailedMapUpdate.
 */
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public interface IDisplayUpdate
    {
        bool CanChangeRegion { get; }
        string DisplayLabel { get; }
        string DisplayName { get; }
        DetailedMapUpdate MapUpdate { get; }
    }
}
