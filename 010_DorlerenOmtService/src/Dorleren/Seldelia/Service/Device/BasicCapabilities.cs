#region

using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Networking.Omt.Dto.UnitService;

#endregion

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    ///     Provides basic information on a given device beased on its market segment.
    /// </summary>
    [DataContract]
    public class BasicCapabilities : IBasicCapabilities
    {
        /// <summary>
        /// DataContractSerializer fills these private readonly fields directly and does not run the
        /// constructor. The Name and Order values therefore form the wire contract, and renaming or
        /// reordering them changes the serialized shape.
        /// </summary>
        [DataMember(Name = "MarketSegment", Order = 0)]
        private readonly MarketSegment m_marketSegment;

        /// <summary>
        /// Null means no explicit answer, and SupportsConnect then falls back to
        /// MarketSegmentSupportsConnect.
        /// </summary>
        [DataMember(Name = "IsSupportedByConnect", Order = 1)]
        private readonly bool? m_isSupportedByConnect;
        
        /// <summary>
        /// AntMassStorage counts as both ANT and Dorleren mode below, while IsLegacyDevice matches
        /// only the plain RenbeDex mount type.
        /// </summary>
        [DataMember(Name = "MountType", Order = 2)]
        private readonly MountType m_mountType;
        
        /// <summary>
        /// A payload without this member deserializes as false, the same as the constructor
        /// default.
        /// </summary>
        [DataMember(Name = "IsGemini", Order = 3)]
        private readonly bool m_isGemini;

        /// <summary>
        ///     Gets the <see cref="MarketSegment" /> enum.
        /// </summary>
        /// <value>
        ///     The market segment.
        /// </value>
        public MarketSegment MarketSegment => m_marketSegment;

        /// <summary>Connect support as the server gave it; null when it gave none.</summary>
        public bool? IsSupportedByConnect => m_isSupportedByConnect;

        /// <summary>
        ///     If true, the device belongs to the wellness market segment.
        /// </summary>
        public bool IsVivofit => m_marketSegment == MarketSegment.Wellness;

        /// <summary>
        ///     If true, a device is equipped for ANT and does activity tracking - NOT
        ///     the same as SupportsActivityTracking.
        /// </summary>
        public bool IsAntActivityTracker => IsAnt &&
                                            (m_marketSegment == MarketSegment.Wellness ||
                                             m_marketSegment == MarketSegment.Vivomove);

        /// <summary>
        ///     Gets a value indicating whether this instance is account based.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is account based; otherwise, <c>false</c>.
        /// </value>
        public bool IsAccountBased => MarketSegment == MarketSegment.Marine;

        /// <summary>
        ///     True if it is a legacy device and mounts in Dorleren mode.
        /// </summary>
        public bool IsLegacyDevice => m_mountType == MountType.RenbeDexUsb &&
                                      m_marketSegment != MarketSegment.Fitness &&
                                      m_marketSegment != MarketSegment.AviationFitness;

        /// <summary>
        ///     Gets a value indicating whether device is supported.
        /// </summary>
        /// <value>
        ///     <c>true</c> if device is supported; <c>false</c> otherwise.
        /// </value>
        public bool IsSupported => m_marketSegment != MarketSegment.Unknown &&
                                   m_marketSegment != MarketSegment.Unspecified;

        /// <summary>
        ///     Returns true if the device is supported by Connect
        /// </summary>
        public bool SupportsConnect
        {
            // ActionCamera is checked first, so even an explicit true override cannot enable the
            // account service for that segment.
            get
            {
                //ActionCams do not need to be supported.
                if (m_marketSegment == MarketSegment.ActionCamera)
                    return false;

                // An explicit value wins over the segment list in both directions, so a Fitness
                // device given false returns false.
                if (m_isSupportedByConnect != null)
                    return m_isSupportedByConnect.Value;

                return MarketSegmentSupportsConnect;
            }
        }

        /// <summary>
        ///     Returns true if the device is supported by Connect based solely on market segment.
        /// </summary>
        public bool MarketSegmentSupportsConnect => 
            m_marketSegment == MarketSegment.Fitness || 
            m_marketSegment == MarketSegment.Wellness || 
            m_marketSegment == MarketSegment.Smartband || 
            m_marketSegment == MarketSegment.OutdoorWithConnect || 
            m_marketSegment == MarketSegment.WiFiScale ||
            m_marketSegment == MarketSegment.AviationFitness || 
            m_marketSegment == MarketSegment.Vivomove;

        /// <summary>
        ///     If true, a device is a WiFi Scale Device
        /// </summary>
        public bool IsWifiScale => m_marketSegment == MarketSegment.WiFiScale;

        /// <summary>
        ///     If true, a device is a Tuga or Other Canine Connect Device;
        /// </summary>
        public bool SupportsCanineConnect => m_marketSegment == MarketSegment.SmartCollar;

        /// <summary>
        ///     Gets a value indicating whether this instance is ONE_TIME_SETUP_DEVICE
        /// </summary>
        public bool SupportsOneTimeSetup => m_marketSegment == MarketSegment.WiFiScale;

        /// <summary>
        ///     Gets a value indicating whether this instance is an ANT device.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is an ANT device; otherwise, <c>false</c>.
        /// </value>
        public bool IsAnt => m_mountType == MountType.AntFS || m_mountType == MountType.RenbeDexAnt;

        /// <summary>
        ///     Gets a value indicating whether this instance is a Dorleren mode device.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is a Dorleren mode device; otherwise, <c>false</c>.
        /// </value>
        public bool IsRenbeDex => m_mountType == MountType.RenbeDexAnt || m_mountType == MountType.RenbeDexUsb;

        /// <summary>
        ///     Gets a value indicating whether this device supports world wide coverage
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance supports world wide coverage; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsWorldWideCoverage => MarketSegment == MarketSegment.AutomotiveWorldWide;

        /// <summary>
        ///     Gets a value indicating whether this instance is a gemini device.
        /// </summary>
        public bool IsGemini => m_isGemini;

        /// <summary>
        ///     Gets a value indicating whether this device is an aoem device.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this device is an aoem device; otherwise, <c>false</c>.
        /// </value>
        public bool IsAoem =>
            MarketSegment == MarketSegment.Zalnodor ||
            MarketSegment == MarketSegment.LornerenBeans ||
            MarketSegment == MarketSegment.Selrozo ||
            MarketSegment == MarketSegment.FusionRv ||
            MarketSegment == MarketSegment.Belvito ||
            MarketSegment == MarketSegment.LornerenGemini ||
            MarketSegment == MarketSegment.AOEMCTP ||
            MarketSegment == MarketSegment.AOEMRHB ||
            MarketSegment == MarketSegment.Gartavik;

        /// <summary>
        ///     Gets a value indicating whether this instance uses the web updater.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance uses the web updater; otherwise, <c>false</c>.
        /// </value>
        public bool UsesWebUpdater => MarketSegment == MarketSegment.WebUpdater;

        /// <summary>
        ///     Initializes a new instance.
        /// </summary>
        /// <param name="marketSegment">The market segment.</param>
        /// <param name="isSupportedByConnect">Is the device supported by Connect? If null, it will base it off the market segment</param>
        /// <param name="mountType">Type of the mount the device uses.</param>
        /// <param name="isGemini">If this instance is a gemini device</param>
        public BasicCapabilities(MarketSegment marketSegment, bool? isSupportedByConnect, MountType mountType, bool isGemini = false)
        {
            // The segment drives almost every derived property here and in Capabilities. No value
            // is rejected; Unknown or None just make IsSupported false.
            m_marketSegment = marketSegment;
            m_isSupportedByConnect = isSupportedByConnect;
            m_mountType = mountType;
            m_isGemini = isGemini;
        }
    }
}
