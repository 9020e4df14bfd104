/*
 * Answers capability questions about one device by combining two sources. The first is the wrapped
 * basic capabilities, which give the market segment, the mount flags and Connect support and are
 * read through the forwarding members at the end. The second is the device itself: its data types,
 * supported tools, update files, cellular details and garage, safety-camera and traffic features.
 * Each property is computed again on every read, with nothing cached. Both sources are set once in
 * the constructor and serialized as data members.
 */
using Dorleren.Omt.Device.DataTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// KnownType lists the concrete classes the data contract serializer may meet behind the
    /// interface-typed members m_device and m_basicCapabilities; any other implementation would
    /// have to be made known to the serializer some other way.
    /// </summary>
    [DataContract]
    [KnownType(typeof(BasicCapabilities))]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(DetailedDevice))]
    public class Capabilities : ICapabilities, IBasicCapabilities
    {
        /// <summary>
        /// Tool name that SupportsDashVideo looks for in SupportedTools; the == comparison is exact
        /// and case-sensitive.
        /// </summary>
        private const string DashcamPlayerTool = "DashcamPlayer";

        /// <summary>
        /// Both fields are set only by the constructor and serialized in this order. The device
        /// supplies data types, tools and update files; the basic capabilities supply the segment
        /// and mount flags.
        /// </summary>
        [DataMember(Order = 0, Name = "Device")] private readonly IDevice m_device;
        [DataMember(Order = 1, Name = "BasicCapabilities")] private readonly IBasicCapabilities m_basicCapabilities;

        //Map part numbers that indicate support for XML repair
        private static readonly HashSet<string> XmlRepairMapPartNumbers =
            new HashSet<string>
            {
                "006-D4677-08",
                "006-D4677-09",
                "006-D4678-12",
                "006-D4678-13",
                "006-D4679-00",
                "006-D4679-01",
                "006-D7727-00"
            };

        #region Capabilities

        public bool IsUnspecified => MarketSegment == MarketSegment.Unspecified;

        public bool IsAutomotivePND => MarketSegment == MarketSegment.Automotive ||
                                       MarketSegment == MarketSegment.AutomotiveWorldWide;

        public bool IsSmartband => MarketSegment == MarketSegment.Smartband;

        /// <summary>
        /// Dash-video devices are split on garage support: without it they are standalone dash
        /// cams, with it they have an integrated one, so for a given device state at most one of
        /// the two is true.
        /// </summary>
        public bool IsStandaloneDashCam => SupportsDashVideo && !m_device.SupportsGarage();

        public bool HasIntegratedDashCam => SupportsDashVideo && m_device.SupportsGarage();

        /// <summary>
        /// SupportsConnectIqApps accepts these segments as an alternative to SupportsConnect.
        /// </summary>
        public bool IsConnectOptional => MarketSegment == MarketSegment.Golf ||
                                         MarketSegment == MarketSegment.Outdoor ||
                                         MarketSegment == MarketSegment.OutdoorWithConnect;

        public bool IsDataLostOnFirmwareUpdate =>
            MarketSegment == MarketSegment.Wellness ||
            MarketSegment == MarketSegment.Vivomove;

        /// <summary>
        /// Computed here from MarketSegment rather than forwarded to the wrapped capabilities like
        /// the members in the IBasicCapabilities region.
        /// </summary>
        public bool IsAccountBased => MarketSegment == MarketSegment.Marine;

        public bool SupportsDataBackup
        {
            get
            {
                // Automotive, AutomotiveWorldWide and AviationPortable always report backup
                // support. Any other segment needs at least one entry in some data type group with
                // SupportsBackup set, so a device with no data types gives false.
                if (MarketSegment != MarketSegment.Automotive &&
                    MarketSegment != MarketSegment.AutomotiveWorldWide &&
                    MarketSegment != MarketSegment.AviationPortable)
                {
                    return
                        m_device.DataTypes.Any(i => i.Any(o => o.SupportsBackup));
                }

                return true;
            }
        }

        /// <summary>
        /// Matches either the FIT or the TCX name registered for the Activities data type, so a
        /// device listing only one of them still counts.
        /// </summary>
        public bool SupportsActivityTracking => m_device.DataTypes.Any(
                x => x.Key == Constants.FitDataTypes[FitDataType.Activities].FitName ||
                     x.Key == Constants.FitDataTypes[FitDataType.Activities].TcxName);

        /// <summary>
        /// Same segments as the AOEM list in BasicCapabilities except AOEMCTP and AOEMRHB, which
        /// are the ones SupportsFirmwareOnlyUpdates accepts.
        /// </summary>
        public bool SupportsAutoOemUpdates => MarketSegment == MarketSegment.Zalnodor ||
                                              MarketSegment == MarketSegment.LornerenBeans ||
                                              MarketSegment == MarketSegment.Selrozo ||
                                              MarketSegment == MarketSegment.FusionRv ||
                                              MarketSegment == MarketSegment.Belvito ||
                                              MarketSegment == MarketSegment.LornerenGemini ||
                                              MarketSegment == MarketSegment.Gartavik;

        public bool SupportsAviationDatabaseUpdates => MarketSegment == MarketSegment.AviationPortable ||
                                                       MarketSegment == MarketSegment.AviationFitness;

        /// <summary>
        /// Fitness and AviationFitness qualify only when IsAnt is false; the other four segments
        /// qualify whatever the mount. Example: Fitness with IsAnt true gives false, Fitness with
        /// IsAnt false gives true.
        /// </summary>
        public bool SupportsFirmwareOnFirstSync =>
            MarketSegment == MarketSegment.Wellness ||
            MarketSegment == MarketSegment.Smartband ||
            MarketSegment == MarketSegment.WiFiScale ||
            MarketSegment == MarketSegment.Vivomove ||
            ((MarketSegment == MarketSegment.Fitness ||
              MarketSegment == MarketSegment.AviationFitness) && !IsAnt);

        /// <summary>
        /// Dorleren mode, including AntMassStorage, never gets firmware on sync, and ANT channel-id
        /// devices get it only in Wellness, WiFiScale or Vivomove. Example: AntChannelId with
        /// Wellness gives true, AntMassStorage with Wellness gives false.
        /// </summary>
        public bool SupportsFirmwareOnSync => !IsRenbeDex &&
                                              (!IsAnt ||
                                               MarketSegment == MarketSegment.Wellness ||
                                               MarketSegment == MarketSegment.WiFiScale ||
                                               MarketSegment == MarketSegment.Vivomove);

        public bool SupportsCourseViewUpdates => MarketSegment == MarketSegment.Golf;

        public bool SupportsAutoDownload => MarketSegment == MarketSegment.Automotive ||
                                            MarketSegment == MarketSegment.AutomotiveWorldWide;

        /// <summary>
        /// SupportsUserSettings and SupportsHandedness are opposites: GolfAccessory is the one
        /// segment with handedness and the one segment without user settings.
        /// </summary>
        public bool SupportsUserSettings => MarketSegment != MarketSegment.GolfAccessory;

        public bool SupportsHandedness => MarketSegment == MarketSegment.GolfAccessory;

        public bool SupportsShortName => MarketSegment == MarketSegment.WiFiScale;

        public bool SupportsVoicesAndVehicles => MarketSegment == MarketSegment.Automotive ||
                                                 MarketSegment == MarketSegment.AutomotiveWorldWide ||
                                                 MarketSegment == MarketSegment.AviationPortable;

        public bool SupportsVirbEdit => MarketSegment == MarketSegment.ActionCamera;

        public bool SupportsDashVideo
        {
            get
            {
                // A DashcamPlayer tool entry, when present, decides the answer even if it says
                // unsupported; only without one does the DashCamVideos data type decide.
                // SingleOrDefault throws if two tools carry that name.
                var dashCamSettings = m_device.SupportedTools.SingleOrDefault(i => i.Name == DashcamPlayerTool);
                if (dashCamSettings != null)
                {
                    return dashCamSettings.IsSupported;
                }
                return m_device.DataTypes.Contains("DashCamVideos");
            }
        }

        public bool SupportsSdCard => MarketSegment != MarketSegment.Golf &&
                                      MarketSegment != MarketSegment.Zalnodor;

        public bool SupportsUpdates => MarketSegment != MarketSegment.WiFiScale;

        /// <summary>
        /// Every AOEM segment except Zalnodor loses optional updates; WiFiScale loses them through
        /// SupportsUpdates.
        /// </summary>
        public bool SupportsOptionalUpdates => SupportsUpdates &&
                                                MarketSegment != MarketSegment.LornerenBeans &&
                                                MarketSegment != MarketSegment.Selrozo &&
                                                MarketSegment != MarketSegment.FusionRv &&
                                                MarketSegment != MarketSegment.Belvito &&
                                                MarketSegment != MarketSegment.LornerenGemini &&
                                                MarketSegment != MarketSegment.AOEMCTP &&
                                                MarketSegment != MarketSegment.AOEMRHB &&
                                                MarketSegment != MarketSegment.Gartavik;

        public bool SupportsMapInstall => MarketSegment != MarketSegment.Fitness &&
                                          MarketSegment != MarketSegment.AviationFitness;

        public bool SupportsZalnodorPurchases => MarketSegment == MarketSegment.Zalnodor;

        /// <summary>
        /// Every non-AOEM device gets marketing emails; SupportsMapUpdateEmailNotifications depends
        /// on this negation.
        /// </summary>
        public bool SupportsMarketingEmails => !IsAoem;

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this reads SupportsConnect and (activity tracking
        /// outside Fitness and AviationFitness, or GolfAccessory). Example: a Connect-supported
        /// Wellness device with an Activities data type gives true; a Connect-supported
        /// GolfAccessory gives true without activity tracking; without Connect support the result
        /// is false.
        /// </summary>
        public bool SupportsWellnessProfile => SupportsConnect && (SupportsActivityTracking &&
                                                                       MarketSegment != MarketSegment.Fitness &&
                                                                       MarketSegment != MarketSegment.AviationFitness ||
                                                                   MarketSegment == MarketSegment.GolfAccessory);

        public bool SupportsGcmIncrementalUpdate
        {
            get
            {
                // The device must implement IMountable, because the cast throws
                // InvalidCastException otherwise; only mass-storage mounts outside the two
                // automotive segments qualify.
                return ((IMountable)m_device).MountPoint.MountType == MountType.MassStorage &&
                       MarketSegment != MarketSegment.Automotive &&
                       MarketSegment != MarketSegment.AutomotiveWorldWide;
            }
        }

        /// <summary>
        /// Golf devices always have score cards; other segments need a GOLF_SCORECARD data type.
        /// </summary>
        public bool SupportsScoreCards => MarketSegment == MarketSegment.Golf ||
                                          m_device.DataTypes.Any(x => x.Key == "GOLF_SCORECARD");

        public bool CanDeleteFilesForUpdates => MarketSegment == MarketSegment.Golf;

        public bool RequiresRestartOnSoftwareUpdate => MarketSegment == MarketSegment.Golf ||
                                                       MarketSegment == MarketSegment.Fitness ||
                                                       MarketSegment == MarketSegment.AviationFitness;

        public bool RequiresUserAttention => MarketSegment == MarketSegment.Automotive ||
                                             MarketSegment == MarketSegment.AutomotiveWorldWide ||
                                             MarketSegment == MarketSegment.Golf ||
                                             MarketSegment == MarketSegment.GolfAccessory ||
                                             MarketSegment == MarketSegment.BikeAccessory;

        public bool ConsumesSoftwareUpdates => MarketSegment == MarketSegment.Fitness ||
                                               MarketSegment == MarketSegment.AviationFitness;

        public bool IsTalvedexAOEM => MarketSegment == MarketSegment.AOEMRHB ||
                                      MarketSegment == MarketSegment.AOEMCTP;

        public bool SupportsFirmwareOnlyUpdates => IsTalvedexAOEM;

        /// <summary>
        /// !SupportsMarketingEmails equals IsAoem. With BasicCapabilities both Lorneren segments
        /// are in the AOEM list, so the result reduces to the segment check.
        /// </summary>
        public bool SupportsMapUpdateEmailNotifications => !SupportsMarketingEmails &&
                                                           (MarketSegment == MarketSegment.LornerenBeans ||
                                                            MarketSegment == MarketSegment.LornerenGemini);

        /// <summary>
        /// Two routes qualify: an automotive segment with garage or safety-camera support, or an
        /// AOEM device with traffic support.
        /// </summary>
        public bool SupportsShopPod => ((MarketSegment == MarketSegment.Automotive ||
                                         MarketSegment == MarketSegment.AutomotiveWorldWide) &&
                                        (m_device.SupportsGarage() || m_device.SupportsSafetyCamera())) ||
                                       (IsAoem && m_device.SupportsTraffic);

        /// <summary>
        /// Both this and SupportsDlcPurchases exclude just the RgmStp4MtkHardware segment.
        /// </summary>
        public bool IsRegistrationSupported => MarketSegment != MarketSegment.RgmStp4MtkHardware;

        public bool SupportsDlcPurchases => MarketSegment != MarketSegment.RgmStp4MtkHardware;

        /// <summary>
        /// Needs Connect to be either supported or optional, and the device itself must also report
        /// Connect IQ app support.
        /// </summary>
        public bool SupportsConnectIqApps => (SupportsConnect || IsConnectOptional) && m_device.SupportsConnectIqApps();

        public bool SupportsMusicManagement => m_device.DataTypes.Contains("MEDIA_TRACK");

        public bool SupportsXmlRepair
        {
            get
            {
                // ANT and Dorleren mode rule out XML repair before the AOEM and part-number checks
                // are reached.
                if (IsAnt || IsRenbeDex)
                {
                    return false;
                }

                if (IsAoem)
                {
                    return true;
                }

                // Any listed map part number with at least one update file enables repair. The
                // loop stops at the first match, so HashSet order does not change the result; with
                // no match it falls through to false.
                foreach (string s in XmlRepairMapPartNumbers)
                {
                    if (m_device.UpdateFiles[s].Any())
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The presence of the EphemerisSony data type indicates it should send ephemeris to the device.
        /// </summary>
        public bool SupportsSonyEphemeris
        {
            get
            {
                return m_device.DataTypes.Any(x => x.Key == "EphemerisSony");
            }
        }

        /// <summary>
        /// The presence of the EphemerisT1 data type indicates it should send ephemeris to the device.
        /// </summary>
        public bool SupportsMtkEphemeris
        {
            get
            {
                return m_device.DataTypes.Any(x => x.Key == "EphemerisT1");
            }
        }

        /// <summary>
        /// Comparing with true lets only an explicit true pass; a null, empty or whitespace IMEI
        /// also rules out setup.
        /// </summary>
        public bool SupportsCellularDataSetup => m_device.SupportsCellularData == true &&
                                                 !(string.IsNullOrWhiteSpace(m_device.IMEI));

        public bool HasDriveLog => m_device.DataTypes.Any(x => x.Key == "DriveLog");

        /// <summary>
        /// The presence of a connect configuration data type means device is sending upstream credentials
        /// </summary>        
        public bool NeedsOAuthCredentials => m_device.DataTypes["ConnectConfig"].Any();

        #endregion

        #region IBasicCapabilities

        /// <summary>
        /// These members forward the wrapped capabilities unchanged, so answers depend on whichever
        /// IBasicCapabilities was passed in. The properties above read MarketSegment, IsAnt,
        /// IsRenbeDex, IsAoem and SupportsConnect through here.
        /// </summary>
        public MarketSegment MarketSegment => m_basicCapabilities.MarketSegment;
        public bool IsAnt => m_basicCapabilities.IsAnt;
        public bool IsRenbeDex => m_basicCapabilities.IsRenbeDex;
        public bool IsSupported => m_basicCapabilities.IsSupported;
        public bool IsLegacyDevice => m_basicCapabilities.IsLegacyDevice;
        public bool IsAntActivityTracker => m_basicCapabilities.IsAntActivityTracker;
        public bool IsVivofit => m_basicCapabilities.IsVivofit;
        public bool IsWifiScale => m_basicCapabilities.IsWifiScale;
        public bool IsGemini => m_basicCapabilities.IsGemini;
        public bool SupportsCanineConnect => m_basicCapabilities.SupportsCanineConnect;
        public bool SupportsConnect => m_basicCapabilities.SupportsConnect;
        public bool SupportsOneTimeSetup => m_basicCapabilities.SupportsOneTimeSetup;
        public bool SupportsWorldWideCoverage => m_basicCapabilities.SupportsWorldWideCoverage;
        public bool IsAoem => m_basicCapabilities.IsAoem;
        public bool UsesWebUpdater => m_basicCapabilities.UsesWebUpdater;

        #endregion

        /// <summary>
        /// Both arguments are required and stored as given; a null argument throws
        /// ArgumentNullException before any field is set.
        /// </summary>
        public Capabilities(IDevice device, IBasicCapabilities capabilities)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (capabilities == null)
            {
                throw new ArgumentNullException(nameof(capabilities));
            }

            m_device = device;
            m_basicCapabilities = capabilities;
        }       
    }
}
