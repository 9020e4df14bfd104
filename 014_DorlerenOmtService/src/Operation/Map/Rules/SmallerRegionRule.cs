using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Shared.Map;
using NLog;

namespace Dorleren.Omt.Service.Operation.Map.Rules
{
    public class SmallerRegionRule : ICapacityRule
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// If map is too big, but sub-region(s) contained within do fit internally, populate prerequisite with
        /// part numbers of smaller regions that would fit set. The client can then present the regions and determine
        /// which to reinvoke with.
        /// </summary>
        public virtual async Task<CapacityRuleEvaluation> EvaluateAsync(IUpdateMapRequest request, IProjection projection, IDeviceIO deviceIO)
        {
            // Without an internal data type there is no internal install path for any region.
            if (projection.InternalMapDataType == null)
            {
                Logger.Info("SmallerRegion rule does not apply. Cannot determine where to install map internally.");
                return CapacityRuleEvaluation.CreateUnapplied();
            }
            var rootMap = MapUtilities.GetRootMap(request.MapUpdate, projection.MapContent);
            if (rootMap == null)
            {
                Logger.Error("Error determining root map. Ignoring SmallerRegion rule.");
                return CapacityRuleEvaluation.CreateUnapplied();
            }

            // Removable internal files count as free space. The comparison is strict, so a region
            // that exactly fills the free space does not qualify. The query is deferred and runs
            // again at each use.
            var availablePart = rootMap.SubRegionDescendants.Where(region => region.ImageSize + region.AdditionalContent.Sum(x => x.Size ?? 0) - projection.SizeOfRemovableInternalFiles < projection.InternalFree).Select(x => x.PartNumber);
            if (!availablePart.Any())
            {
                Logger.Info("SmallerRegion rule does not apply. No regions will fit internally.");
                return CapacityRuleEvaluation.CreateUnapplied();
            }
            Logger.Info("SmallerRegion rule applies!");
            // The part numbers listed are every descendant of the root that fits, which can
            // include the requested region's own siblings.
            return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateSmallerRegion(availablePart), false);
        }

    }   
}
