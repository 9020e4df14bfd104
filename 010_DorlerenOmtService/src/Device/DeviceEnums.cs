using System;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Device
{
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
