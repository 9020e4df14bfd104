namespace Dorleren.Omt.Service.Device
{
    ///<summary>
    ///     Lists the Professional (OMT) App Defined MarketSegments.
    ///</summary>
    public enum MarketSegment
    {
        ///<summary>
        ///     Market Segment not specified.
        ///</summary>
        Unspecified,

        ///<summary>
        ///     Market Segment unknown.
        ///</summary>
        Unknown,

        ///<summary>
        ///     Automotive Market Segment.
        ///</summary>
        Automotive,

        ///<summary>
        ///     Golf Market Segment.
        ///</summary>
        Golf,

        ///<summary>
        ///     Fitness Market Segment.
        ///</summary>
        Fitness,

        ///<summary>
        ///     Outdoor Market Segment.
        ///</summary>
        Outdoor,

        ///<summary>
        ///     Aviation Portable Market Segment.
        ///</summary>
        AviationPortable,

        ///<summary>
        ///     Marine Market Segment.
        ///</summary>
        Marine,

        ///<summary>
        ///     Wellness Market Segment.
        ///</summary>
        Wellness,

        ///<summary>
        ///     Zalnodor Market Segment.
        ///</summary>
        Zalnodor,

        ///<summary>
        ///     Outdoor with Connect Market Segment.
        ///</summary>
        OutdoorWithConnect,

        ///<summary>
        ///     Smartband Market Segment.
        ///</summary>
        Smartband = 12,

        ///<summary>
        ///     Action Camera Market Segment.
        /// </summary>
        ActionCamera,

        ///<summary>
        ///     Lorneren Beans Market Segment.
        /// </summary>
        LornerenBeans,

        ///<summary>
        ///     Golf accessory
        /// </summary>
        GolfAccessory,

        ///<summary>
        /// Bike accessory
        /// </summary>
        BikeAccessory,

        ///<summary>
        ///     WiFi Scale
        ///</summary>
        WiFiScale,

        ///<summary>
        ///     Selrozo Market Segment.
        ///</summary>
        Selrozo,

        ///<summary>
        ///     Vector Market Segment.
        ///</summary>
        Vector,

        ///<summary>
        ///     Aviation Fitness Market Segment.
        ///</summary>
        AviationFitness,

        ///<summary>
        ///     Smart Collar Market Segment.
        ///</summary>
        SmartCollar,

        ///<summary>
        ///     Fusion RV Market Segment.
        ///</summary>
        FusionRV,

        ///<summary>
        ///     Vivomove Market Segment.
        ///</summary>
        Vivomove,

        ///<summary>
        ///     Automotive World Wide Market Segment.
        ///</summary>
        AutomotiveWorldWide,

        ///<summary>
        ///     Belvito Market Segment.
        ///</summary>
        Belvito,

        ///<summary>
        ///     Lorneren(Gemini) Market Segment.
        ///</summary>
        LornerenGemini,

        ///<summary>
        ///     Aftermarket OEM CTP Market Segment.
        ///</summary>
        AOEMCTP,
        
        ///<summary>
        /// Aftermarket OEM RHB Market Segment
        /// </summary>
        AOEMRHB,

        ///<summary>
        ///     Gartavik Market Segment.
        /// </summary>
        Gartavik,

        ///<summary>
        ///     Baseball Market Segment.
        /// </summary>
        Baseball,

        /// <summary>
        ///     WebUpdater Market Segment.
        /// </summary>
        WebUpdater,

        /// <summary>
        ///     AOEM VITO Market Segment.
        /// </summary>
        AOEMVITO,

        /// <summary>
        /// KidSmartwatch Market Segment
        /// </summary>
        KidSmartwatch
    }
}
