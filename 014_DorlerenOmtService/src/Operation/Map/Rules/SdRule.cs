/*
 * Decides where a map update goes when a device can use external media: the base map image and
 * each piece of additional content are placed on internal storage or on the SD card. EvaluateAsync
 * first rules out devices by segment and expansion type, then asks GetDestinationVolumes for a
 * placement, then checks the SD card's presence, capacity, free space and user consent, and turns
 * any failure into a prerequisite for the client. Only when all checks pass does it resolve the
 * map file path, internally or through GetSdMapPath, and return install instructions. ExceptBySize
 * decides which SD-eligible additions fit into an internal space budget, taking the smallest
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Map.Transform;
using NLog;
using Networking.Omt;
using Networking.Omt.Dto.UnitService;
using LogManager = NLog.LogManager;

namespace Dorleren.Omt.Service.Operation.Map.Rules
{
    /// <summary>
    /// Determines whether the map should be saved to the SD drive and where the map content related files will be saved.
    ///
    /// If the base map is too big to fit internally, attempt to fit as much additional content internally as possible.
    /// If the base map can fit internally, determine whether or not smaller additional content can fit internally.
    /// Alternatively, the base map can be saved to the SD card.
    /// </summary>
    public class SdRule : ICapacityRule
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Base file name for a map placed through an NMaps data type in GetSdMapPath; "_" and the
        /// product group are appended when the device has more than one PROM file.
        /// </summary>
        private const string NMapsFileBase = "gmapupdate";

        private readonly IUnitService _unitService;

        public SdRule(IUnitService unitService)
        {
            _unitService = unitService;
        }

        /// <summary>
        /// Returns unapplied when the rule can never help: worldwide or OEM segment, no external
        /// media, no workable placement, or no resolvable path. Returns a prerequisite when the
        /// rule would help once the user acts on the SD card; this covers a missing card, a wrong
        /// capacity, too little free space or missing consent.
        /// </summary>
        public async Task<CapacityRuleEvaluation> EvaluateAsync(IUpdateMapRequest request, IProjection projection, IDeviceIO deviceIO)
        {
            var unit = await _unitService.GetUnitDisplayInfoAsync(request.Device.FirmwarePartNumber);
            if (unit.SegmentType.SupportsWorldWideCoverage())
            {
                Logger.Info("SD rule does not apply. Device supports worldwide map coverage.");
                return CapacityRuleEvaluation.CreateUnapplied();
            }

            if (unit.SegmentType.SupportsAutoOemUpdates())
            {
                Logger.Info("SD rule does not apply. OEM devices can not use this rule.");
                return CapacityRuleEvaluation.CreateUnapplied();
            }

            if (unit.ExpansionType == ExpansionType.None || unit.ExpansionType == ExpansionType.Internal)
            {
                Logger.Info("SD rule does not apply. Device does not support external media.");
                return CapacityRuleEvaluation.CreateUnapplied();
            }

            DestinationVolumes dest = GetDestinationVolumes(projection, IsMapSdCompatible(request.Device), addition => IsAdditionSdCompatible(request.Device, addition));
            if (dest == null)
            {
                Logger.Info("SD rule does not apply. There is not enough room internally to fit non-NMap files.");
                return CapacityRuleEvaluation.CreateUnapplied();
            }

            // The image counts against the card only when the map itself goes to SD. SdAdditions
            // is null in the map-on-SD-only case, so the sum falls back to 0. Removable SD files
            // are subtracted because deleting them frees room: image 3000, additions 500 and
            // removable 1000 need 2500 free. The prerequisites below report the gross 3500
            // instead.
            long mapImageSize = dest.MapLocation == StorageLocation.Sd ? projection.SizeOfMapImage : 0;
            long sdAddSize = dest.SdAdditions?.Sum(x => x.Size ?? 0) ?? 0;
            long spaceNeededOnSd = mapImageSize + sdAddSize - projection.SizeOfRemovableSdFiles;
            var partNumber = projection.MapContent.PartNumber;
            if (!projection.IsSdPresent)
            {
                Logger.Info("SD rule could apply if an SD card is inserted.");
                return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateInsertSd(projection.MinSdCapacity, projection.MaxSdCapacity, mapImageSize + sdAddSize, partNumber), false);
            }
            // Capacity checks come before the free-space check, so a card of the wrong size is
            // reported as such even if it has room.
            if (projection.TotalSdSize < projection.MinSdCapacity)
            {
                Logger.Info("SD rule could apply if a larger capacity SD card is inserted.");
                return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateInvalidSdSize(projection.MinSdCapacity, projection.MaxSdCapacity, mapImageSize + sdAddSize, partNumber), false);
            }
            if (projection.TotalSdSize > projection.MaxSdCapacity)
            {
                Logger.Info("SD rule could apply if a smaller capacity SD card was inserted.");
                return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateInvalidSdSize(projection.MinSdCapacity, projection.MaxSdCapacity, mapImageSize + sdAddSize, partNumber), false);
            }
            if (spaceNeededOnSd > projection.SdFree)
            {
                Logger.Info("SD rule could apply if an SD card with more free space is inserted.");
                return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateInvalidSdSize(projection.MinSdCapacity, projection.MaxSdCapacity, mapImageSize + sdAddSize, partNumber), false);
            }
            // Consent is needed only the first time; once a map has been installed to SD,
            // AllowSdInstall is not required.
            if (!projection.HasInstalledToSdPreviously && !request.AllowSdInstall)
            {
                Logger.Info("SD rule could apply if SD installation is allowed.");
                return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateConfirmSd(projection.MinSdCapacity, projection.MaxSdCapacity, mapImageSize + sdAddSize, partNumber), false);
            }

            // An internal map uses the internal data type's folder (empty when null) plus its file
            // name. An SD map may get a null path, which the next check turns into unapplied.
            var mapInstallLocation = dest.MapLocation == StorageLocation.Internal
                ? Path.Combine(projection.InternalMapDataType.FilePath ?? string.Empty, projection.InternalMapFileName)
                : GetSdMapPath(request.MapUpdate, projection, request.Device);

            if (string.IsNullOrEmpty(mapInstallLocation))
            {
                Logger.Info("SD rule does not apply. Cannot determine where the map should be saved.");
                return CapacityRuleEvaluation.CreateUnapplied();
            }

            Logger.Info("SD rule applies!");
            return CapacityRuleEvaluation.CreateSuccess(new InstallInstructions(request.Device.XmlDevice,
                mapInstallLocation,
                dest.MapLocation,
                dest.InternalAdditions,
                dest.SdAdditions,
                projection.RemovableInternalFiles,
                projection.RemovableSdFiles));
        }

        /// <summary>
        /// The base map can go to SD if any NMaps data type has a file extension, or else if any
        /// PROM data type has a DtlxFilePath.
        /// </summary>
        private bool IsMapSdCompatible(IDevice device)
        {
            if (device.DataTypes["NMaps"].Any(x => !string.IsNullOrWhiteSpace(x.FileExtension)))
            {
                return true;
            }
            return device.GetPromDataTypes().Any(x => !string.IsNullOrWhiteSpace(x.DtlxFilePath));
        }

        /// <summary>
        /// An addition is SD-eligible if any data type for its content type is named NMaps or has a
        /// DtlxFilePath.
        /// </summary>
        private bool IsAdditionSdCompatible(IDevice device, IAdditionalContent additionalContent)
        {
            return device.DataTypes[additionalContent.ContentType].Any(x => x.Name == "NMaps" || !string.IsNullOrWhiteSpace(x.DtlxFilePath));
        }

        /// <summary>
        /// Path order: a DtlxFilePath on the internal map data type wins. Otherwise the first NMaps
        /// data type with an extension is used. For FilePath "Maps", extension "img", product group
        /// "A" and two PROM files, the path is Maps combined with gmapupdate_A.img. If there are
        /// several PROMs and no product group, that data type is skipped. Returns null if nothing
        /// qualifies.
        /// </summary>
        private string GetSdMapPath(IDeviceMapUpdate mapUpdate, IProjection projection, IDevice device)
        {
            // 1.) Check if .gmap/.gmapi has a DtlxFilePath
            var prom = projection.InternalMapDataType;
            if (!string.IsNullOrWhiteSpace(prom?.DtlxFilePath))
            {
                return Path.Combine(prom.DtlxFilePath, projection.InternalMapFileName);
            }

            // 2.) Next, use the NMaps DataType if possible
            var proms = device.GetPromFiles().ToList();
            foreach (var dt in device.DataTypes["NMaps"])
            {
                if (!string.IsNullOrWhiteSpace(dt.FileExtension))
                {
                    var path = Path.Combine(dt.FilePath ?? string.Empty, NMapsFileBase);
                    if (proms.Count > 1)
                    {
                        if (string.IsNullOrWhiteSpace(mapUpdate.ProductGroup))
                        {
                            // Can't determine where to place it
                            Logger.Warn("Multiple proms exists, but update is missing product group to distinguish.");
                            continue;
                        }

                        path += $"_{mapUpdate.ProductGroup}";
                    }

                    return Path.ChangeExtension(path, dt.FileExtension);
                }
            }

            // Could not determine where to install on the SD card
            return null;
        }

        /// <summary>
        /// Tries three placements in order and returns the first that fits within free plus
        /// removable internal space. First the map stays internal and overflowing SD-eligible
        /// additions go to SD. Next the map goes to SD with all additions internal. Last the map
        /// goes to SD together with overflowing SD-eligible additions. Returns null when none fits.
        /// </summary>
        private DestinationVolumes GetDestinationVolumes(
            IProjection projection,
            bool isMapSdCompatible,
            Func<IAdditionalContent, bool> additionSdCompatiblePredicate)
        {
            if (projection == null) { throw new ArgumentNullException(nameof(projection)); }
            additionSdCompatiblePredicate = additionSdCompatiblePredicate ?? (x => false);

            // Separate the sd-eligible additions from the rest; sd-eligible will
            // decide which volume is chosen
            var sdAdditions = projection.MapContent.AdditionalContent.Where(additionSdCompatiblePredicate).ToList();
            // Despite its name, sdSize totals the additions that are not SD-eligible, which must
            // stay internal whatever happens.
            long sdSize = projection.MapContent.AdditionalContent.Except(sdAdditions).Sum(x => x.Size ?? 0);

            // Check if total content size fits internally
            long freeInternalSpaceWithoutSdContent = projection.InternalFree
                + projection.SizeOfRemovableInternalFiles
                - projection.MapContent.ImageSize
                - sdSize;
            // internalAdd holds the SD-eligible additions that do not fit the budget, and it is
            // passed on as the SD list. Take free 1000, removable 200, image 800, fixed 100 and
            // eligible sizes 50, 150 and 300. The budget is 300, so 50 and 150 stay internal and
            // [300] is left over.
            var internalAdd = ExceptBySize(sdAdditions, freeInternalSpaceWithoutSdContent).ToList();

            long remainingTotalSize = internalAdd.Sum(x => x.Size ?? 0);
            var availableSpace = projection.InternalFree + projection.SizeOfRemovableInternalFiles;
            // Continuing the example, a TotalSizeOfMapContent of 1400 minus the 300 overflow gives
            // 1100. That is within 1200, so the map stays internal and the 300 item goes to SD.
            if (projection.TotalSizeOfMapContent - remainingTotalSize <= availableSpace)
            {
                return new DestinationVolumes(StorageLocation.Internal, projection.MapContent.AdditionalContent.Except(internalAdd), internalAdd);
            }

            // Currently flagging assumption is ALL or NONE of non-NMap will fit internally
            if (!isMapSdCompatible)
            {
                return null;
            }

            // Try to put base map on SD, but try to keep as much internal as possible
            if (projection.TotalSizeOfMapContent - projection.SizeOfMapImage <= availableSpace)
            {
                return new DestinationVolumes(StorageLocation.Sd, projection.MapContent.AdditionalContent, null);
            }

            // See if base map + sd additions will fit internally
            freeInternalSpaceWithoutSdContent = projection.InternalFree + projection.SizeOfRemovableInternalFiles - sdSize;
            internalAdd = ExceptBySize(sdAdditions, freeInternalSpaceWithoutSdContent).ToList();
            remainingTotalSize = internalAdd.Sum(x => x.Size ?? 0);
            if (projection.TotalSizeOfMapContent - projection.SizeOfMapImage - remainingTotalSize <= availableSpace)
            {
                return new DestinationVolumes(StorageLocation.Sd, projection.MapContent.AdditionalContent.Except(internalAdd), internalAdd);
            }
            return null;
        }

        /// <summary>
        /// Removes the files marked as .gsd from the additions collection to model contents
        /// that need to fit into the internal free size.
        /// </summary>
        private IEnumerable<IAdditionalContent> ExceptBySize(IEnumerable<IAdditionalContent> additions, long capacity)
        {
            // A zero or negative budget keeps nothing internal, so every given addition counts as
            // overflow.
            if (capacity <= 0)
            {
                return additions;
            }
            var list = additions.ToList();

            // Sort smallest to largest
            var orderedList = list.OrderBy(x => x.Size ?? 0);
            // Exclude all files from the second to be larger than the capacity
            var bitesToRemove = new List<IAdditionalContent>();
            long runningSize = 0;
            // Sizes are summed smallest first, and the running total never shrinks. So once an
            // item overflows, every larger item overflows too, and the kept items form a
            // smallest-first prefix. Missing sizes count as 0 and are always kept.
            foreach (IAdditionalContent content in orderedList)
            {
                runningSize += (content.Size ?? 0);
                if (runningSize <= capacity)
                {
                    bitesToRemove.Add(content);
                }
            }
            
            // The result is the input minus the kept items, using Except's default equality on the
            // content objects.
            return list.Except(bitesToRemove);
        }

        /// <summary>
        /// Carries the result of GetDestinationVolumes into the install instructions. SdAdditions
        /// is null when the map alone is moved to SD.
        /// </summary>
        private class DestinationVolumes
        {
            public StorageLocation MapLocation { get; }

            public IEnumerable<IAdditionalContent> InternalAdditions { get; }

            public IEnumerable<IAdditionalContent> SdAdditions { get; }

            public DestinationVolumes(StorageLocation mapLocation, IEnumerable<IAdditionalContent> internalAdditions, IEnumerable<IAdditionalContent> sdAdditions)
            {
                MapLocation = mapLocation;
                InternalAdditions = internalAdditions;
                SdAdditions = sdAdditions;
            }
        }

    }    
}
