/*
 * Holds four facts about a device, set once in the constructor: market segment, an optional
 * Connect flag, mount type and a Gemini flag. Every property is computed from them on each read by
 * comparing against fixed enum values. The fields carry DataMember names and orders, so a
 * DataContractSerializer round trip restores them directly without running the constructor. Flags
 * can overlap: an AntMode mount makes both IsAnt and IsRenbeDex true. IsAntActivityTracker needs
 * an Ant or AntMode mount together with a Vivofit or VivofitFitness segment. A Dorleren mount is
 * legacy unless its segment is AvionAopSqlite or Anavionix.
 */
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Corresponds to <see cref="ICapabilities"/> but doesn't include a device.
    /// </summary>
    [DataContract]
    public class BasicCapabilities : IBasicCapabilities
    {
        /// <summary>
        /// Market criteria
        /// </summary>
        [DataMember(Name = "MarketSegment", Order = 0)]
        private readonly MarketSegment m_marketSegment;

        /// <summary>
        /// Is supported by connect.
        /// </summary>
        [DataMember(Name = "IsSupportedByConnect", Order = 1)]
        private readonly bool? m_isSupportedByConnect;

        /// <summary>
        /// Supported mount type.
        /// </summary>
        [DataMember(Name = "MountType", Order = 2)]
        private readonly MountType m_mountType;

        /// <summary>
        /// Supported gemini.
        /// </summary>
        [DataMember(Name = "IsGemini", Order = 3)]
        private readonly bool m_isGemini;

        /// <inheritdoc />
        public MarketSegment MarketSegment => m_marketSegment;

        /// <inheritdoc />
        public bool IsVivofit => m_marketSegment == MarketSegment.Vivofit;

        /// <inheritdoc />
        public bool IsAntActivityTracker => IsAnt
            && (m_marketSegment == MarketSegment.Vivofit
                || m_marketSegment == MarketSegment.VivofitFitness);

        /// <inheritdoc />
        public bool IsAccountBased => MarketSegment == MarketSegment.ATS;

        /// <inheritdoc />
        public bool IsLegacyDevice =>
            m_mountType == MountType.Dorleren
            && m_marketSegment != MarketSegment.AvionAopSqlite
            && m_marketSegment != MarketSegment.Anavionix;

        /// <inheritdoc />
        public bool IsSupported => m_marketSegment != MarketSegment.NotSupported && m_marketSegment != MarketSegment.Unspecified;

        /// <inheritdoc />
        public bool SupportsConnect => m_isSupportedByConnect ?? false;

        /// <inheritdoc />
        public bool IsWifiScale => m_marketSegment == MarketSegment.GausGeneric;

        /// <inheritdoc />
        public bool SupportsCanineConnect => m_marketSegment == MarketSegment.GausAveo;

        /// <inheritdoc/>
        public bool SupportsOneTimeSetup => m_marketSegment == MarketSegment.GausGeneric;

        /// <inheritdoc />
        public bool IsAnt => m_mountType == MountType.Ant || m_mountType == MountType.AntMode;

        /// <inheritdoc />
        public bool IsRenbeDex => m_mountType == MountType.AntMode || m_mountType == MountType.Dorleren;

        /// <inheritdoc />
        public bool SupportsWorldWideCoverage => MarketSegment == MarketSegment.FutureAopChineseWithForeignBasemap;

        /// <inheritdoc />
        public bool IsGemini => m_isGemini;

        /// <inheritdoc />
        public bool IsAoem =>
            MarketSegment == MarketSegment.ZalnodorAoem ||
            MarketSegment == MarketSegment.ConductorVectorCam ||
            MarketSegment == MarketSegment.PioneerAoem ||
            MarketSegment == MarketSegment.LornerenAoem ||
            MarketSegment == MarketSegment.TeslaAoem ||
            MarketSegment == MarketSegment.BradetoAoem ||
            MarketSegment == MarketSegment.TalvedexAoem ||
            MarketSegment == MarketSegment.TalvedexAirMaps ||
            MarketSegment == MarketSegment.MelvirixAoem ||
            MarketSegment == MarketSegment.PelvitiaTen;

        /// <inheritdoc />
        public bool UsesWebUpdater => MarketSegment == MarketSegment.WebUpdaterAlpine;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="marketSegment"></param>
        /// <param name="isSupportedByConnect"></param>
        /// <param name="mountType"></param>
        /// <param name="isGemini"></param>
        public BasicCapabilities(MarketSegment marketSegment, bool? isSupportedByConnect, MountType mountType, bool isGemini = false)
        {
            // No check is made here, so Unspecified and NotSupported are accepted as they are;
            // IsSupported then reports false for either. Nearly every other flag is a comparison
            // against this value, so it decides most results.
            m_marketSegment = marketSegment;
            // Null is kept distinct from false so that it serializes as null; SupportsConnect
            // reads both null and false as "no".
            m_isSupportedByConnect = isSupportedByConnect;
            // The mount type alone drives IsAnt, IsRenbeDex and part of IsLegacyDevice and
            // IsAntActivityTracker; for example, MountType.Ant gives IsAnt true and IsRenbeDex
            // false.
            m_mountType = mountType;
            // Defaults to false when callers omit it, and IsGemini returns it unchanged.
            m_isGemini = isGemini;
        }
    }
}
