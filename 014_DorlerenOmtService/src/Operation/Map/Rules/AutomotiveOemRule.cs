/*
 * Decides whether a map can be installed on a unit whose segment supports automotive OEM updates.
 * The result is unapplied, failure, a prerequisite for the user, or success with install
 * instructions. EvaluateAsync looks up unit display info by firmware part number and checks the
 * map storage location. For internal storage it also finds a write-only OEM volume and requires
 * permission to install internally. It then tests, in order, whether any content, the selected
 * content, or a smaller sub-region fits the free space, with removable files credited back through
 * RegionFits.
 */
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Map;
using Dorleren.Omt.Service.Update.Map;
using Networking.Omt;
using Networking.Omt.Dto.UnitService;
using NLog;
using IMapContent = Dorleren.Omt.Service.Update.Map.IMapContent;

namespace Dorleren.Omt.Service.Operation.Map.Rules
{
	public class AutomotiveOemRule : ICapacityRule
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		private readonly IUnitService _unitService;

		public AutomotiveOemRule(IUnitService unitService)
		{
			_unitService = unitService;
		}

		public virtual async Task<CapacityRuleEvaluation> EvaluateAsync(IUpdateMapRequest request, IProjection projection, IDeviceIO deviceIO)
		{
			var unitInfo = await _unitService.GetUnitDisplayInfoAsync(request.Device.FirmwarePartNumber);

			// Non-OEM units return unapplied rather than failure, so the decision passes to other
			// rules.
			if (!unitInfo.SegmentType.SupportsAutoOemUpdates())
			{
				Logger.Info("AutomotiveOEM rule does not apply. Device is not a AutomotiveOEM device.");
				return CapacityRuleEvaluation.CreateUnapplied();
			}

			// Can we install the map on the internal OEM storage
			if (unitInfo.MapStorageLocation != MapStorageLocation.Internal && unitInfo.MapStorageLocation != MapStorageLocation.Sd)
			{
				Logger.Error("AutomotiveOEM rule does not apply and rule processing will be aborted. Invalid MapStorageLocation.");
				return CapacityRuleEvaluation.CreateFailure();
			}

			// This starts as the projected internal free space. For Internal storage the OEM
			// volume's free space replaces it below, while Sd keeps this value.
			var freeSpace = projection.InternalFree;

			if (unitInfo.MapStorageLocation == MapStorageLocation.Internal)
			{
				// Internal storage needs the OEM device extension from the device XML, because the
				// target volume is chosen from its volume list.
				if (request.Device.XmlDevice.Extensions.OEMDeviceExtension == null)
				{
					Logger.Error("AutomotiveOEM rule does not apply and rule processing will be aborted. Error determining OEM Volume (no volumes).");
					return CapacityRuleEvaluation.CreateFailure();
				}

				// Picks the first volume whose name contains "internal" in any letter case and
				// whose permissions are write-only.
				var volume = request.Device.XmlDevice.Extensions.OEMDeviceExtension?.Volumes.FirstOrDefault(x => x.Name.ToLowerInvariant().Contains("internal") && x.Permissions == DeviceXmlUtil.XmlEnumType.OEMVolumePermissions.WriteOnly); // Permissions is set to write only for update files.
				if (volume == null)
				{
					Logger.Error("AutomotiveOEM rule does not apply and rule processing will be aborted. Error determining Internal OEM Volume.");
					return CapacityRuleEvaluation.CreateFailure();
				}

				// Without permission to install internally, the user is asked to confirm. The size
				// reported is the total map content minus the removable internal files.
				if (!request.AllowInternalInstall)
				{
					Logger.Info("AutomotiveOEM rule could apply if internal installation is allowed. Aborting rule processing.");
					return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateConfirmInternal(projection.TotalSizeOfMapContent - projection.SizeOfRemovableInternalFiles, projection.MapContent.PartNumber), true);
				}

				freeSpace = volume.FreeSpace;
			}

			// Costs analysis (project onto storage device)
			var sizeOfRemovableFiles = unitInfo.MapStorageLocation == MapStorageLocation.Internal ? request.MapUpdate.EstimatedSizeOfExistingContent : projection.SizeOfRemovableInternalFiles;
			// The net content size once removable internal files are deleted. For example, a total
			// of 5,000 with 1,200 removable gives 3,800.
			var totalContentSize = projection.TotalSizeOfMapContent - projection.SizeOfRemovableInternalFiles;
			var partNumber = projection.MapContent.PartNumber;

			// Here sizeOfRemovableFiles is the update's estimated size of existing content for
			// Internal storage, and the projection's removable internal size otherwise. If no
			// content item fits, SD units are asked for a suitably sized card and internal units
			// fail. An empty AllContent also takes this branch, since All is true on an empty
			// sequence.
			if (request.MapUpdate.AllContent.All(x => !RegionFits(x, freeSpace, sizeOfRemovableFiles)))
			{
				if (unitInfo.MapStorageLocation == MapStorageLocation.Sd)
				{
					Logger.Info("AutomotiveOEM could apply if an appropriately-sized SD card is provided. Aborting rule processing.");
					return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateInvalidSdSize(projection.MinSdCapacity, projection.MaxSdCapacity, totalContentSize, partNumber), true);
				}

				Logger.Info("AutomotiveOEM rule does not apply and rule processing will be aborted. No map region will fit on device.");
				return CapacityRuleEvaluation.CreateFailure();
			}

			// At least one item fits, but the selected content does not. Sub-regions of its root
			// map that fit are offered as a smaller-region prerequisite, and if none fit the rule
			// fails.
			if (!RegionFits(projection.MapContent, freeSpace, sizeOfRemovableFiles))
			{
				var rootMap = MapUtilities.GetRootMap(request.MapUpdate, projection.MapContent);

				if (rootMap == null)
				{
					Logger.Error("AutomotiveOEM rule does not apply and rule processing will be aborted. Error determining root map.");
					return CapacityRuleEvaluation.CreateFailure();
				}

				var smallerRegions = rootMap.SubRegionDescendants.Where(region => RegionFits(region, freeSpace, sizeOfRemovableFiles)).Select(x => x.PartNumber).ToList();

				if (!smallerRegions.Any())
				{
					Logger.Info("AutomotiveOEM rule does not apply and rule processing will be aborted. No regions will fit internally.");
					return CapacityRuleEvaluation.CreateFailure();
				}

				Logger.Info("AutomotiveOEM could apply if a smaller region is selected. Aborting rule processing.");
				return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateSmallerRegion(smallerRegions), true);
			}

			// For Internal storage the net content size is also compared with the projected
			// internal free space, not with the volume free space used in the checks above.
			if (unitInfo.MapStorageLocation == MapStorageLocation.Internal && totalContentSize > projection.InternalFree)
			{
				Logger.Info("AutomotiveOEM could apply if an appropriately-sized SD card is provided. Aborting rule processing.");
				return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateInvalidSdSize(projection.MinSdCapacity, projection.MaxSdCapacity, totalContentSize, partNumber), true);
			}

			Logger.Info("AutomotiveOEM rule applies. Map will fit on the transport SD card.");
			// The install target is the internal map data type's path joined with the internal map
			// file name. The instructions also carry the additional content and the removable
			// internal and SD files.
			var fullPath = System.IO.Path.Combine(projection.InternalMapDataType.FilePath, projection.InternalMapFileName);
			return CapacityRuleEvaluation.CreateSuccess(new InstallInstructions(request.Device.XmlDevice, fullPath, Dorleren.Omt.Device.DataTypes.StorageLocation.Internal, projection.MapContent.AdditionalContent, null, projection.RemovableInternalFiles, projection.RemovableSdFiles));
		}

		/// <summary>
		/// True when the image plus the additional sizes (unknown sizes as 0), minus removable
		/// files, is at most the free space. For example, 3,000 + 500 − 1,000 = 2,500 fits exactly
		/// in 2,500 free.
		/// </summary>
		private static bool RegionFits(IMapContent region, long freeSpace, long sizeOfRemoveableFiles)
		{
			return region.ImageSize + region.AdditionalContent.Sum(x => x.Size ?? 0) - sizeOfRemoveableFiles <= freeSpace;
		}
	}
}
