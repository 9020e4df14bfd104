/*
 * Offers a smaller region when the device model matches one of the listed patterns and the
 * selected map image is larger than 2 GiB. The candidates are sub-region descendants of the root
 * map whose net size fits internal free space and whose image is at most 2 GiB. In every other
 * case, including a missing root map or no fitting candidates, the rule returns unapplied.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Shared.Map;
using NLog;

namespace Dorleren.Omt.Service.Operation.Map.Rules
{
	public class Under2GBRule : ICapacityRule
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Only the first pattern is anchored at both ends. The others can match anywhere in the
		/// model string and need only a non-digit or the end after the number.
		/// </summary>
		private static readonly System.Collections.Generic.IReadOnlyList<string> Under2GbPromUnits = new System.Collections.Generic.List<string>()
		{
			"^n[uü]vi$",
			"n[uü]vi 3\\d{2}($|\\D+)",
			"n[uü]vi 6\\d{2}($|\\D+)",
			"n[uü]vi[®]? 5000($|\\D+)",
			"n[uü]vi 9 Series",
			"StreetPilot[®]? [cC]510($|\\D+)",
			"StreetPilot [cC]550($|\\D+)"
		};

		public async Task<CapacityRuleEvaluation> EvaluateAsync(IUpdateMapRequest request, IProjection projection, IDeviceIO deviceIO)
		{
			if (Under2GbPromUnits.Any(x => Regex.IsMatch(request.Device.Model, x)) && projection.MapContent.ImageSize > Gb2)
			{
				var rootMap = MapUtilities.GetRootMap(request.MapUpdate, projection.MapContent);

				if (rootMap == null)
				{
					Logger.Error("Error determining root map. Ignoring SmallerRegion rule.");
					return CapacityRuleEvaluation.CreateUnapplied();
				}

				// This check uses strict less-than, so a region that exactly fills internal free
				// space is excluded.
				var smallerRegions = rootMap.SubRegionDescendants.Where(region => region.ImageSize + region.AdditionalContent.Sum(x => x.Size ?? 0) - projection.SizeOfRemovableInternalFiles < projection.InternalFree && !(region.ImageSize > Gb2)).Select(x => x.PartNumber).ToList();

				if (!smallerRegions.Any())
				{
					Logger.Info("Under2GBRule does not apply. No regions will fit internally.");
					return CapacityRuleEvaluation.CreateUnapplied();
				}

				Logger.Info("Under2GBRule applies! Smaller regions fit internally");

				return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateSmallerRegion(smallerRegions), true);
			}

			Logger.Info("Under2GBRule does not apply. Device is not an Under 2GB prom unit.");
			return CapacityRuleEvaluation.CreateUnapplied();
		}

		/// <summary>
		/// 2^31 bytes. An image of exactly this size does not count as over the limit.
		/// </summary>
		private const long Gb2 = 2147483648;
	}
}
