using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Networking.Omt.Dto.UnitService;
using Dorleren.Omt.Service.Dlc.CartoSetupException;
using Dorleren.Omt.Service.Portal.UnitService;
using Dorleren.Omt.Service.Util;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Device capabilities
    /// </summary>
    [DataContract]
    [KnownType(typeof(BasicCapabilities))]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(DetailedDevice))]
    public class Capabilities : ICapabilities
    {
        /// <summary>
        /// The device
        /// </summary>
        [DataMember(Order = 0, Name = "Device")]
        private readonly IDevice m_device;

        /// <summary>
        /// Basic capabilities
        /// </summary>
        [DataMember(Order = 1, Name = "BasicCapabilities")]
        private readonly IBasicCapabilities m_basicCapabilities;

        /// <inheritdoc />
        public bool IsUnspecified => MarketSegment == MarketSegment.Unspecified;

        /// <inheritdoc />
        public bool IsAutomotivePND => MarketSegment == MarketSegment.AutomotivePnd ||
                                       MarketSegment == MarketSegment.FutureAopChineseWithForeignBasemap;

        /// <inheritdoc />
        public bool IsSmartband => MarketSegment == MarketSegment.VivoSmartBand;

        /// <inheritdoc />
        public bool IsConnectOptional =>
            MarketSegment == MarketSegment.FitnessCyclingAndSpeed ||
            MarketSegment == MarketSegment.FitnessCyclingFitness ||
            MarketSegment == MarketSegment.FitnessTreadmill ||
            MarketSegment == MarketSegment.FitnessWatchGolf;

        /// <inheritdoc />
        public bool IsDataLostOnFirmwareUpdate =>
            MarketSegment == MarketSegment.Vivofit ||
            MarketSegment == MarketSegment.VivofitFitness;

        /// <inheritdoc />
        public bool IsAccountBased => MarketSegment == MarketSegment.ATS;

        /// <inheritdoc />
        public bool SupportsDataBackup =>
            MarketSegment == MarketSegment.AutomotivePnd ||
            MarketSegment == MarketSegment.FutureAopChineseWithForeignBasemap ||
            MarketSegment == MarketSegment.VivoMedical ||
            m_device.DataTypes.Any(
                i => i.Any(o => o.SupportsBackup));

        /// <inheritdoc />
        public bool SupportsActivityTracking => m_device.DataTypes.Any(x => x.Key == Constants.FitDataTypes[FitDataType.ActivityTracking].FitName || x.Key == Constants.FitDataTypes[FitDataType.ActivityTracking].TcxName);

        /// <inheritdoc />
        public bool SupportsAutoOemUpdates =>
            MarketSegment == MarketSegment.ZalnodorAoem ||
            MarketSegment == MarketSegment.ConductorVectorCam ||
            MarketSegment == MarketSegment.PioneerAoem ||
            MarketSegment == MarketSegment.LornerenAoem ||
            MarketSegment == MarketSegment.TeslaAoem ||
            MarketSegment == MarketSegment.BradetoAoem ||
            MarketSegment == MarketSegment.MelvirixAoem ||
            MarketSegment == MarketSegment.PelvitiaTen;

        /// <inheritdoc />
        public bool SupportsAviationDatabaseUpdates =>
            MarketSegment == MarketSegment.VivoMedical ||
            MarketSegment == MarketSegment.Anavionix;

        /// <inheritdoc />
        public bool SupportsFirmwareOnFirstSync =>
            MarketSegment == MarketSegment.Vivofit ||
            MarketSegment == MarketSegment.VivoSmartBand ||
            MarketSegment == MarketSegment.GausGeneric ||
            MarketSegment == MarketSegment.VivofitFitness ||
            ((MarketSegment == MarketSegment.AvionAopSqlite ||
                MarketSegment == MarketSegment.Anavionix) && !IsAnt);

        /// <inheritdoc />
        public bool SupportsFirmwareOnSync => !IsRenbeDex && (!IsAnt || MarketSegment == MarketSegment.Vivofit || MarketSegment == MarketSegment.GausGeneric || MarketSegment == MarketSegment.VivofitFitness);

        /// <inheritdoc />
        public bool SupportsCourseViewUpdates => MarketSegment == MarketSegment.FitnessTreadmill;

        /// <inheritdoc />
        public bool SupportsAutoDownload =>
            MarketSegment == MarketSegment.AutomotivePnd ||
            MarketSegment == MarketSegment.FutureAopChineseWithForeignBasemap;

        /// <inheritdoc />
        public bool SupportsUserSettings => MarketSegment != MarketSegment.Vivo;

        /// <inheritdoc />
        public bool SupportsHandedness => MarketSegment == MarketSegment.Vivo;

        /// <inheritdoc />
        public bool SupportsShortName => MarketSegment == MarketSegment.GausGeneric;

        /// <inheritdoc />
        public bool SupportsVoicesAndVehicles =>
            MarketSegment == MarketSegment.AutomotivePnd ||
            MarketSegment == MarketSegment.FutureAopChineseWithForeignBasemap ||
            MarketSegment == MarketSegment.VivoMedical;

        /// <inheritdoc />
        public bool SupportsVirbEdit => MarketSegment == MarketSegment.VirbEdit;

        /// <inheritdoc />
        public bool SupportsSdCard => MarketSegment != MarketSegment.FitnessTreadmill && MarketSegment != MarketSegment.ZalnodorAoem;

        /// <inheritdoc />
        public bool SupportsUpdates => MarketSegment != MarketSegment.GausGeneric;

        /// <inheritdoc />
        public bool SupportsOptionalUpdates =>
            SupportsUpdates &&
            MarketSegment != MarketSegment.ConductorVectorCam &&
            MarketSegment != MarketSegment.PioneerAoem &&
            MarketSegment != MarketSegment.LornerenAoem &&
            MarketSegment != MarketSegment.TeslaAoem &&
            MarketSegment != MarketSegment.BradetoAoem &&
            MarketSegment != MarketSegment.TalvedexAoem &&
            MarketSegment != MarketSegment.TalvedexAirMaps &&
            MarketSegment != MarketSegment.MelvirixAoem &&
            MarketSegment != MarketSegment.PelvitiaTen;

        /// <inheritdoc />
        public bool SupportsMapInstall => MarketSegment != MarketSegment.AvionAopSqlite && MarketSegment != MarketSegment.Anavionix;

        /// <inheritdoc />
        public bool SupportsZalnodorPurchases => MarketSegment == MarketSegment.ZalnodorAoem;

        /// <inheritdoc />
        public bool SupportsMarketingEmails => !IsAoem;

        /// <inheritdoc />
        public bool SupportsWellnessProfile => SupportsConnect && ((SupportsActivityTracking && MarketSegment != MarketSegment.AvionAopSqlite && MarketSegment != MarketSegment.Anavionix) || MarketSegment == MarketSegment.Vivo);

        /// <inheritdoc />
        public bool SupportsGcmIncrementalUpdate => ((IMountable)m_device).MountPoint.MountType == MountType.MassStorage && MarketSegment != MarketSegment.AutomotivePnd && MarketSegment != MarketSegment.FutureAopChineseWithForeignBasemap;

        /// <inheritdoc />
        public bool SupportsScoreCards => MarketSegment == MarketSegment.FitnessTreadmill || m_device.DataTypes.Any(x => x.Key == "GOLF_SCORECARD");

        /// <inheritdoc />
        public bool CanDeleteFilesForUpdates => MarketSegment == MarketSegment.FitnessTreadmill;

        /// <inheritdoc />
        public bool RequiresRestartOnSoftwareUpdate =>
            MarketSegment == MarketSegment.FitnessTreadmill ||
            MarketSegment == MarketSegment.AvionAopSqlite ||
            MarketSegment == MarketSegment.Anavionix;

        /// <inheritdoc />
        public bool RequiresUserAttention =>
            MarketSegment == MarketSegment.AutomotivePnd ||
            MarketSegment == MarketSegment.FutureAopChineseWithForeignBasemap ||
            MarketSegment == MarketSegment.FitnessTreadmill ||
            MarketSegment == MarketSegment.Vivo ||
            MarketSegment == MarketSegment.VivoSport;

        /// <inheritdoc/>
        public bool ConsumesSoftwareUpdates => MarketSegment == MarketSegment.AvionAopSqlite || MarketSegment == MarketSegment.Anavionix;

        /// <inheritdoc />
        public bool IsTalvedexAOEM => MarketSegment == MarketSegment.TalvedexAirMaps || MarketSegment == MarketSegment.TalvedexAoem;

        /// <inheritdoc />
        public bool SupportsFirmwareOnlyUpdates => IsTalvedexAOEM || MarketSegment == MarketSegment.RgmStp4MtkHardware;

        /// <inheritdoc />
        public bool SupportsMapUpdateEmailNotifications => !SupportsMarketingEmails && (MarketSegment == MarketSegment.ConductorVectorCam || MarketSegment == MarketSegment.BradetoAoem || MarketSegment == MarketSegment.PelvitiaTen);

        /// <inheritdoc/>
        public bool SupportsSonyEphemeris => m_device.DataTypes.Any(x => x.Key == "EphemerisSony");

        /// <inheritdoc />
        public bool SupportsMtkEphemeris => m_device.DataTypes.Any(x => x.Key == "EphemerisT1");

        /// <inheritdoc />
        public bool HasDriveLog => m_device.DataTypes.Any(x => x.Key == "DriveLog");

        /// <inheritdoc />
        public bool NeedsOAuthCredentials => m_device.DataTypes["ConnectConfig"].Any();
        
        /// <inheritdoc />
        public bool IsRegistrationSupported => MarketSegment != MarketSegment.RgmStp4MtkHardware;

        /// <inheritdoc />
        public bool SupportsDlcPurchases => MarketSegment != MarketSegment.RgmStp4MtkHardware;

        /// <inheritdoc />
        public bool SupportsConnectIqApps => (SupportsConnect || IsConnectOptional) && m_device.XmlDevice.SupportsConnectIqApps();

        /// <inheritdoc />
        public MarketSegment MarketSegment => m_basicCapabilities.MarketSegment;

        /// <inheritdoc />
        public bool IsAnt => m_basicCapabilities.IsAnt;

        /// <inheritdoc />
        public bool IsRenbeDex => m_basicCapabilities.IsRenbeDex;

        /// <inheritdoc />
        public bool IsSupported => m_basicCapabilities.IsSupported;

        /// <inheritdoc />
        public bool IsLegacyDevice => m_basicCapabilities.IsLegacyDevice;

        /// <inheritdoc />
        public bool IsAntActivityTracker => m_basicCapabilities.IsAntActivityTracker;

        /// <inheritdoc />
        public bool IsVivofit => m_basicCapabilities.IsVivofit;

        /// <inheritdoc />
        public bool IsWifiScale => m_basicCapabilities.IsWifiScale;

        /// <inheritdoc />
        public bool IsGemini => m_basicCapabilities.IsGemini;

        /// <inheritdoc />
        public bool SupportsCanineConnect => m_basicCapabilities.SupportsCanineConnect;

        /// <inheritdoc />
        public bool SupportsConnect => m_basicCapabilities.SupportsConnect;

        /// <inheritdoc />
        public bool SupportsOneTimeSetup => m_basicCapabilities.SupportsOneTimeSetup;

        /// <inheritdoc />
        public bool SupportsWorldWideCoverage => m_basicCapabilities.SupportsWorldWideCoverage;

        /// <inheritdoc />
        public bool IsAoem => m_basicCapabilities.IsAoem;

        /// <inheritdoc />
        public bool UsesWebUpdater => m_basicCapabilities.UsesWebUpdater;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="device">The attached device.</param>
        /// <param name="capabilities">Part 2 of this constructor. Contains capabilities.</param>
        public Capabilities(IDevice device, IBasicCapabilities capabilities)
        {
            // Rejecting null here gives an immediate error naming the argument. Without it, a
            // later property read, almost all of which dereference m_device, would fail with a
            // NullReferenceException. Instances restored by DataContract deserialization skip this
            // constructor and so skip this check.
            if (device == null) throw new ArgumentNullException(nameof(device));
            // Every MarketSegment comparison and every pass-through flag reads this object, so a
            // null would break nearly all members.
            if (capabilities == null) throw new ArgumentNullException(nameof(capabilities));
            // Nothing derived from the device is cached, so each data-type flag, such as
            // HasDriveLog or SupportsSonyEphemeris, searches its data types again on every access.
            m_device = device;
            // Segment-based rules here read MarketSegment from this object. For example, an
            // Anavionix segment with a non-Ant mount makes SupportsFirmwareOnFirstSync true, while
            // the same segment with an Ant mount makes it false.
            m_basicCapabilities = capabilities;
        }

        /// <summary>
        /// Map part numbers whose XML needs repair.
        /// </summary>
        private static readonly HashSet<string> XmlRepairMapPartNumbers = new HashSet<string>
        {
            "006-D4677-08",
            "006-D4677-09",
            "006-D4678-12",
            "006-D4678-13",
            "006-D4679-00",
            "006-D4679-01",
            "006-D7727-00"
        };
    }
}
