using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.Progress
{
    /// <summary>
    /// Progress of a map update: the standard aggregation, reading the device's transfer rate
    /// only when maps go to the device (a computer-only install has no device transfer).
    /// </summary>
    public class MapProgressAggregator : StandardProgressAggregator
    {
        public MapProgressAggregator(IClientDevice device, IOperationEstimationCalculator estimationCalculator, bool hasDeviceMaps)
            : base(estimationCalculator, device, hasDeviceMaps)
        {
        }
    }
}
