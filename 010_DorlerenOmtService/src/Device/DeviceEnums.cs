using System;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Specifies which medias and locations can be enabled for SD expansion
    /// </summary>
    public enum ExpansionType
    {
        /// <summary>
        /// Expansion not specified
        /// </summary>
        Unspecified = 0,
        /// <summary>
        /// No SD card allowed
        /// </summary>
        None = 1,

        /// <summary>
        /// A Full size SD card is allowed 
        /// </summary>
        FullSD = 2,

        /// <summary>
        /// A Micro SD card is allowed 
        /// </summary>
        MicroSD = 3,

        /// <summary>
        /// A Generic USB drives is allowed 
        /// </summary>
        UsbDrive = 4,
    }

    /// <summary>
    /// The types of value that fit fields might have
    /// </summary>
    public enum FitValueType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,
        /// <summary>
        /// Boolean
        /// </summary>
        Bool
    };

    /// <summary>
    /// Indicates the primary location to which map data should be stored.
    /// </summary>
    public enum MapStorageLocation
    {
        /// <summary>
        /// The location is unspecified.
        /// </summary>
        Unspecified,
        /// <summary>
        /// The location is unknown (used to detect that device configuration trait is unset in order to set a default value).
        /// </summary>
        Unknown,
        /// <summary>
        /// Map data is stored in the internal storage of the device
        /// </summary>
        Internal,
        /// <summary>
        /// Map data is stored on the SD card or USB drive
        /// </summary>
        RemovableMedia
    }

    /// <summary>
    /// Defines the Market Segment to which the device belongs
    /// </summary>
    public enum MarketSegment
    {
        /// <summary>
        /// Unspecified market segment type.
        /// </summary>
        Unspecified,

        /// <summary>
        /// Device has not yet specified to which market segment it belongs, or the market segment it belongs to is not yet supported by the service.
        /// </summary>
        Unknown,

        /// <summary>
        /// Automotive device.
        /// </summary>
        Automotive,

        /// <summary>
        /// Golf device.
        /// </summary>
        Golf,

        /// <summary>
        /// Fitness device.
        /// </summary>
        Fitness,

        /// <summary>
        /// Outdoor device.
        /// </summary>
        Outdoor,

        /// <summary>
        /// Aviation Portable device.
        /// </summary>
        AviationPortable,

        /// <summary>
        /// Marine device.
        /// </summary>
        Marine,

        /// <summary>
        /// Wellness device.
        /// </summary>
        Wellness,

        /// <summary>
        /// Zalnodor device.
        /// </summary>
        Zalnodor,

        /// <summary>
        /// Outdoor device
        /// </summary>
        OutdoorWithConnect,

        /// <summary>
        /// Smart Band
        /// </summary>
        Smartband = 12,

        /// <summary>
        /// Action Camre
        /// </summary>
        ActionCamera,

        /// <summary>
        /// Lorneren Beans
        /// </summary>
        LornerenBeans,

        /// <summary>
        /// Golf Device
        /// </summary>
        GolfAccessory,

        /// <summary>
        /// Bike Computer
        /// </summary>
        BikeAccessory,

        /// <summary>
        /// Dorleren WiFi Scale device.
        /// </summary>
        WiFiScale,

        /// <summary>
        /// Selrozo device.
        /// </summary>
        Selrozo,

        /// <summary>
        /// Vector device family.
        /// </summary>
        Vector,

        /// <summary>
        /// Aviation Fitness device
        /// </summary>
        AviationFitness,

        /// <summary>
        /// Smart Collar device.
        /// </summary>
        SmartCollar,

        /// <summary>
        /// Fusion RV device.
        /// </summary>
        FusionRV,

        /// <summary>
        /// Vivomove device.
        /// </summary>
        Vivomove,

        /// <summary>
        /// Automotive Worldwide device.
        /// </summary>
        AutomotiveWorldWide,

        /// <summary>
        /// Belvito device.
        /// </summary>
        Belvito,

        /// <summary>
        /// Lorneren Gemini deice.
        /// </summary>
        LornerenGemini,

        /// <summary>
        /// AOEM-CTP device.
        /// </summary>
        AOEMCTP,

        /// <summary>
        /// AOEM-RHB device.
        /// </summary>
        AOEMRHB,

        /// <summary>
        /// Gartavik device.
        /// </summary>
        Gartavik,

        /// <summary>
        /// Baseball device.
        /// </summary>
        Baseball,

        /// <summary>
        /// WebUpdater devices.  Devices which primarily rely on the intelligent updater
        /// or web-updater for retrieving new information.
        /// </summary>
        WebUpdater
    }
}
