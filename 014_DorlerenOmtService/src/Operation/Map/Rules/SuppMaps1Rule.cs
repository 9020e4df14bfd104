/*
 * Decides whether a map can be installed through the device's SupplementalMaps1 data type, with
 * the installation targeting the SD card. EvaluateAsync returns unapplied in four cases: the
 * device XML lacks a usable SupplementalMaps1 file entry, the unit segment supports worldwide
 * coverage, it supports OEM updates, or the additional content won't fit internally. It then
 * checks SD presence, capacity range, free space and install consent, and returns a prerequisite
 * for the first one that is not met. Finally it builds install instructions from the path that
 * GetMapPath derives from the same device XML entry.
 */
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;
using Networking.Omt;
using NLog;

namespace Dorleren.Omt.Service.Operation.Map.Rules
{
	public class SuppMaps1Rule : ICapacityRule
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		private readonly IUnitService _unitService;

		public SuppMaps1Rule(IUnitService unitService)
		{
			_unitService = unitService;
		}

		public async Task<CapacityRuleEvaluation> EvaluateAsync(IUpdateMapRequest request, IProjection projection, IDeviceIO deviceIO)
		{
			// IsSupported runs before the unit service call, so devices without the data type need
			// no lookup.
			if (!IsSupported(request.Device.XmlDevice))
			{
				Logger.Info("SuppMaps1 rule does not apply. Device does not support this protocol.");
				return CapacityRuleEvaluation.CreateUnapplied();
			}

			var unitInfo = await _unitService.GetUnitDisplayInfoAsync(request.Device.FirmwarePartNumber);

			if (unitInfo.SegmentType.SupportsWorldWideCoverage())
			{
				Logger.Info("SuppMaps1 rule does not apply. Device supports worldwide map coverage.");
				return CapacityRuleEvaluation.CreateUnapplied();
			}

			if (unitInfo.SegmentType.SupportsAutoOemUpdates())
			{
				Logger.Info("SuppMaps1 rule does not apply. OEM devices can not use this rule.");
				return CapacityRuleEvaluation.CreateUnapplied();
			}

			// The additional content, net of removable internal files, must fit internal storage.
			// For example, items of 400 and 300 with 200 removable need 500 free.
			var sizeOfAdditionalContent = projection.MapContent.AdditionalContent.Sum(x => x.Size ?? 0) - projection.SizeOfRemovableInternalFiles;

			if (sizeOfAdditionalContent > projection.InternalFree)
			{
				Logger.Info("SuppMaps1 rule does not apply. Additions files do not fit on internal storage.");
				return CapacityRuleEvaluation.CreateUnapplied();
			}

			var humanReferenceNumber = projection.MapContent.PartNumber;
			// The variable is reused for the SD side: the map image size minus removable SD files,
			// compared with SD free space below.
			sizeOfAdditionalContent = projection.SizeOfMapImage - projection.SizeOfRemovableSdFiles;

			// The prerequisites run in order: insert a card, then a card within the min–max
			// capacity range, then enough free space, then consent. Each one reports the full map
			// image size and the part number.
			if (!projection.IsSdPresent)
			{
				Logger.Info("SuppMaps1 rule could apply if an SD card is inserted.");
				return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateInsertSd(projection.MinSdCapacity, projection.MaxSdCapacity, projection.SizeOfMapImage, humanReferenceNumber), false);
			}

			if (projection.TotalSdSize < projection.MinSdCapacity)
			{
				Logger.Info("SuppMaps1 rule could apply if a larger capacity SD card is inserted.");
				return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateInvalidSdSize(projection.MinSdCapacity, projection.MaxSdCapacity, projection.SizeOfMapImage, humanReferenceNumber), false);
			}

			if (projection.TotalSdSize > projection.MaxSdCapacity)
			{
				Logger.Info("SuppMaps1 rule could apply if a smaller capacity SD card was inserted.");
				return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateInvalidSdSize(projection.MinSdCapacity, projection.MaxSdCapacity, projection.SizeOfMapImage, humanReferenceNumber), false);
			}

			if (sizeOfAdditionalContent > projection.SdFree)
			{
				Logger.Info("SuppMaps1 rule could apply if an SD card with more free space is inserted.");
				return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateInvalidSdSize(projection.MinSdCapacity, projection.MaxSdCapacity, projection.SizeOfMapImage, humanReferenceNumber), false);
			}

			// Consent is asked only when nothing has been installed to SD before.
			if (!projection.HasInstalledToSdPreviously && !request.AllowSdInstall)
			{
				Logger.Info("SuppMaps1 rule could apply if SD installation is allowed.");
				return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateConfirmSd(projection.MinSdCapacity, projection.MaxSdCapacity, projection.SizeOfMapImage, humanReferenceNumber), false);
			}

			var mapPath = GetMapPath(request.Device.XmlDevice);

			// If no path can be built from the device XML, the rule returns unapplied even after
			// every SD prerequisite has passed.
			if (string.IsNullOrEmpty(mapPath))
			{
				Logger.Info("SuppMaps1 rule does not apply. Cannot determine where the map should be saved.");
				return CapacityRuleEvaluation.CreateUnapplied();
			}

			Logger.Info("SuppMaps1 rule applies!");

			return CapacityRuleEvaluation.CreateSuccess(new InstallInstructions(request.Device.XmlDevice, mapPath, Dorleren.Omt.Device.DataTypes.StorageLocation.Sd, projection.MapContent.AdditionalContent, null, projection.RemovableInternalFiles, projection.RemovableSdFiles));
		}

		/// <summary>
		/// Supported only when the SupplementalMaps1 data type lists at least one file with a
		/// non-blank base name and a non-blank extension.
		/// </summary>
		private static bool IsSupported(DeviceXmlUtil.XmlDevice xmlDevice)
		{
			if (xmlDevice.MassStorageMode.DataTypes.TryGetValue("SupplementalMaps1", out var supps1))
			{
				return supps1.Files.Any(i => !string.IsNullOrWhiteSpace(i.Location.BaseName) && !string.IsNullOrWhiteSpace(i.Location.FileExtension));
			}

			return false;
		}

		private static string GetMapPath(DeviceXmlUtil.XmlDevice xmlDevice)
		{
			// A missing data type leaves supps1 null, which falls back to an empty file array and
			// so returns null.
			xmlDevice.MassStorageMode.DataTypes.TryGetValue("SupplementalMaps1", out var supps1);

			foreach (var file in supps1?.Files ?? System.Array.Empty<DeviceXmlUtil.DataType.File>())
			{
				if (!string.IsNullOrWhiteSpace(file.Location.BaseName) && !string.IsNullOrWhiteSpace(file.Location.FileExtension))
				{
					// Uses the first qualifying file: its base name, prefixed by its folder when
					// one is given, with its extension applied. For example, folder Maps, base
					// name Supp and extension img give Maps joined to Supp.img with the platform's
					// separator.
					return System.IO.Path.ChangeExtension(string.IsNullOrWhiteSpace(file.Location.Path) ? file.Location.BaseName : System.IO.Path.Combine(file.Location.Path, file.Location.BaseName), file.Location.FileExtension);
				}
			}

			return null;
		}
	}
}
