using Networking.Omt.Dto.UnitService;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    ///     Provides device specific operations
    /// </summary>
    public static class MarketSegmentExtensions
    {
        /// <summary>
        ///     A device with "MarketSegment" is allowed to do "Auto" software update.
        ///     Note that this is implicitly OR'ed with the supports gcm/software update.
        /// </summary>
        /// <remarks>
        ///     This is taken straight from FirmwareCommand.Util.SupportsAutoOemUpdates(aDeviceInfo)
        ///     Having been added in 11994
        /// </remarks>
        public static bool SupportsAutoOemUpdates(this MarketSegment segment)
        {
            //*was SUP_COMMON_MAP_FRMWRE_AUTO_UPDT
            switch (segment)
            {
                // Any segment not listed here returns false, including segments added to the enum
                // later.
                case MarketSegment.Auto:
                case MarketSegment.AUTO_OEM:
                case MarketSegment.OEM_AUTOMOTIVE:
                case MarketSegment.AUTO_PND:
                case MarketSegment.GPSMAP_820_OEM:
                case MarketSegment.GPSMAP_821_OEM:
                case MarketSegment.XXX:
                case MarketSegment.XXXxxxC3:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        ///     Older devices haven't come with worldmaps for a long time, but the hardware is still capable.
        ///     This method enables users to install worldmaps on such devices.
        /// </summary>
        public static bool SupportsWorldWideCoverage(this MarketSegment segment)
        {
            // Only THREE_WORLD qualifies; no other segment is allowed worldwide coverage.
            return segment == MarketSegment.THREE_WORLD;
        }

        /// <summary>
        ///     Does the device consume updated gcm's from.GAU updates?
        ///     DO NOT USE THIS METHOD IF YOU CAN FIND ANOTHER WAY OF DETERMINING IF A NEW GCM SHOULD BE APPLIED (because of high
        ///     risk of bugs in MarketSegments)
        /// </summary>
        public static bool ConsumesSoftwareUpdates(this MarketSegment segment)
        {
            //was SUP_COMMON_MAP_FRMWRE_AUTO_UPDT
            //before 11190, thses where the only two segments that supported automatic ("2.5") software updates ("mapAutoUpdate" element
            //"SUP_COMMON_MAP_FRMWRE_AUTO_UPDT" was requested by unit status/update as a requirement to be able to mount new GCM's.
            return segment == MarketSegment.Automotive || segment == MarketSegment.AUTO_ONLY;
        }

        /// <summary>
        ///     Determines if the device supports deleting files on SD card to make room for a new map (or GCM?)
        /// </summary>
        public static bool CanDeleteFilesForUpdates(this MarketSegment segment)
        {
            //was SUP_OEM_FRMWRE_DELETE_SD_SPACE
            //was removed in 11393 and replaced by this method
            return segment == MarketSegment.OEM;
        }

        /// <summary>
        /// True only for NAND flash mount points, and never for NUVI or THREE_WORLD segments
        /// whatever the storage. A null mountPoint throws.
        /// </summary>
        public static bool SupportsGcmIncrementalUpdate(this MarketSegment segment, IMountPoint mountPoint)
        {
            return mountPoint.MountType == MountType.NAND_FLASH
                   && !(segment == MarketSegment.NUVI || segment == MarketSegment.THREE_WORLD);
        }

        /// <summary>
        /// True only for LEGACY and RINO3; every other segment is reported as keeping its data.
        /// </summary>
        public static bool IsDataLostOnFirmwareUpdate(this MarketSegment segment)
        {
            return segment == MarketSegment.LEGACY || segment == MarketSegment.RINO3;
        }
    }
}
