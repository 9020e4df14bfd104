/*
 * Enums and data classes that describe a unit to the rest of the program, plus a request that
 * registers a contact address for a unit. The enums grade a unit by market segment, memory
 * expansion, map storage place, map update kind, Connect support and XmlRepair. UnitDisplayInfo
 * gathers them, together with the model, serial number and web links, into one mutable object.
 * BasicUnitInfo wraps a UnitId and is carried by RegisterContactForUnitRequest along with an email
 * address and an opt-in flag.
 */
using System;
using System.Collections.Generic;

namespace Networking.Omt.Dto.UnitService
{
    /// <summary>
    /// No member has an explicit value, so each takes its position from 0: Undefined is 0 and is
    /// what an unset SegmentType reads as. Inserting or reordering members shifts the number of
    /// every member after it, so new ones belong at the end.
    /// </summary>
    public enum MarketSegment
    {
        Undefined,
        Unknown,
        None,
        NotRegistered,
        ANTDevice,
        OEMModule,
        ProprietaryWithRepository,
        ActionCamera,
        ActiveTracker,
        Aoem,
        AOEMCTP,
        AOEMGartavik,
        AOEMRHB,
        Auto,
        Automotive,
        Aviation,
        Baseball,
        Belvito,
        ETrex,
        Fishing,
        Fitness,
        FusionRv,
        Gartavik,
        GartavikActiveOpen,
        General,
        Golf,
        Marine,
        MarineDisplay,
        MCollar,
        OemGearTrap,
        Outdoor,
        QuiverFlapJumpBack,
        Watches,
        Wellness,
        WristWorn3Rd,
        XT2,
        Zalnodor,
        Unspecified,
        AviationPortable,
        OutdoorWithConnect,
        Smartband,
        LornerenBeans,
        GolfAccessory,
        BikeAccessory,
        WiFiScale,
        Selrozo,
        Vector,
        AviationFitness,
        SmartCollar,
        Vivomove,
        AutomotiveWorldWide,
        LornerenGemini,
        WebUpdater,
        Kenwood,
        HondaBeans,
        Toyota,
        Carmax,
        HondaGemini,
        AUTO_OEM,
        OEM_AUTOMOTIVE,
        AUTO_PND,
        GPSMAP_820_OEM,
        GPSMAP_821_OEM,
        XXX,
        XXXxxxC3,
        THREE_WORLD,
        AUTO_ONLY,
        OEM,
        NUVI,
        LEGACY,
        RINO3,
        VehicleLinks2,
        OutdoorRec,
        RgmStp4MtkHardware,
        NEXTGEN_AUTO_4_2,
        NEXTGEN_AUTO_4_3,
        NEXTGEN_OUTDOOR_ALPHA
    }

    /// <summary>
    /// MicroSd (2) and microSD (3) are separate members whose names differ only in case, so a
    /// comparison against one never matches the other.
    /// </summary>
    public enum ExpansionType
    {
        None,
        NotSupported,
        MicroSd,
        microSD,
        Internal,
        MMC
    }

    /// <summary>
    /// Device is 0, so an unset MapStorageLocation reads as Device, not None (4).
    /// </summary>
    public enum MapStorageLocation
    {
        Device,
        Cloud,
        Internal,
        Sd,
        None
    }

    /// <summary>
    /// None is 0 and is the value of any unset MapUpdateType.
    /// </summary>
    public enum MapUpdateType
    {
        None,
        EXPRESS,
        MSUS,
        Paid
    }

    public enum ConnectSupport
    {
        None,
        Native,
        CrossPlatform
    }

    public enum XmlRepair
    {
        None,
        Required
    }

    /// <summary>
    /// A plain settable bag: each enum property starts at its 0 member, and GraphicUrl,
    /// SupportPageUrl and ApplicationBehaviors stay null until assigned.
    /// </summary>
    public class UnitDisplayInfo
    {
        public long UnitId { get; set; }
        public string DeviceModel { get; set; }
        public string SerialNumber { get; set; }
        public Uri GraphicUrl { get; set; }
        public Uri SupportPageUrl { get; set; }
        public bool NeedsUpdateTxt { get; set; }
        public MapStorageLocation MapStorageLocation { get; set; }
        public MarketSegment SegmentType { get; set; }
        public ExpansionType ExpansionType { get; set; }
        public MapUpdateType MapUpdateType { get; set; }
        public ConnectSupport ConnectSupport { get; set; }
        public XmlRepair XmlRepair { get; set; }
        public Dictionary<string, string> ApplicationBehaviors { get; set; }
    }

    public class UnitManual
    {
        public string Name { get; set; }
        public Uri Url { get; set; }
    }

    public class UploadData
    {
    }

    /// <summary>
    /// The UnitId is taken once in the constructor and cannot change afterwards; a null UnitId is
    /// stored as given.
    /// </summary>
    public class BasicUnitInfo
    {
        public BasicUnitInfo(UnitId unitId)
        {
            UnitId = unitId;
        }

        public UnitId UnitId { get; }
    }

    /// <summary>
    /// A positional record, so equality compares its three values; BasicUnitInfo is a class without
    /// its own Equals, so that part compares by reference.
    /// </summary>
    public record RegisterContactForUnitRequest(BasicUnitInfo UnitInfo, string EmailAddress, bool OptIn);
}
