/*
 * Runs the base rule first, then the unit service lookup by firmware part number. The base result
 * is returned unchanged unless it is `CanInstall` and the unit's segment is Automotive. In that
 * case the success is rebuilt with the same instructions, with one change: every `.gcd` update
 * file found on internal storage is added to the internal files to remove.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Networking.Omt;
using NLog;

namespace Dorleren.Omt.Service.Operation.Map.Rules;

public class GartavikAoemRule : AutomotiveOemRule
{
	private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

	private readonly IUnitService _unitService;

	public GartavikAoemRule(IUnitService unitService)
		: base(unitService)
	{
		_unitService = unitService;
	}

	public override async Task<CapacityRuleEvaluation> EvaluateAsync(IUpdateMapRequest request, IProjection projection, IDeviceIO deviceIO)
	{
		CapacityRuleEvaluation aoemEval = await base.EvaluateAsync(request, projection, deviceIO);
		// The unit service is queried even when the base result will be returned unchanged.
		Networking.Omt.Dto.UnitService.UnitDisplayInfo unitDisplayInfo = await _unitService.GetUnitDisplayInfoAsync(request.Device.FirmwarePartNumber);
		if (aoemEval.RuleResult != CapacityRuleEvaluation.Result.CanInstall || unitDisplayInfo.SegmentType != Networking.Omt.Dto.UnitService.MarketSegment.Automotive)
		{
			return aoemEval;
		}
		Logger.Info("GartavikAoemRule rule applies. Adding gcd files to the list of files to remove.");
		// `ToList` copies the base list, so the base evaluation's instructions are left
		// unmodified.
		IList<string> gcdFilesList = aoemEval.Instructions.InternalFilesToRemove.ToList();
		// Flattens the grouped update files into one sequence.
		foreach (DeviceUpdateFile file in from i in request.Device.UpdateFiles
			from f in i
			select f)
		{
			// The extension check ignores case, so "FW.GCD" is included. A file name with no
			// extension yields an empty string, which does not match.
			if (Path.GetExtension(file.FileName)?.ToLowerInvariant() == ".gcd")
			{
				string path = file.BuildFullPath();
				// Only paths that exist on internal storage are added. A path already in the base
				// list is not checked for and can appear twice.
				if (!string.IsNullOrWhiteSpace(path) && deviceIO.FileExistsInternal(request.Device.MountPoint, path))
				{
					gcdFilesList.Add(path.StandardizePath());
				}
			}
		}
		// Every other instruction field is carried over from the base evaluation unchanged.
		return CapacityRuleEvaluation.CreateSuccess(new InstallInstructions(request.Device.XmlDevice, aoemEval.Instructions.MapPath, aoemEval.Instructions.MapVolume, aoemEval.Instructions.InternalContent, aoemEval.Instructions.SdContent, gcdFilesList, aoemEval.Instructions.SdFilesToRemove));
	}
}
