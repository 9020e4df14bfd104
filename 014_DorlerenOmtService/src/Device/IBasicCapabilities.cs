/*
 * Flags describing a device's market segment and coarse capabilities, such as whether it is
 * account based, legacy, supported or uses the web updater. ICapabilities extends it with finer
 * flags.
 */
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{
    public interface IBasicCapabilities
    {
        MarketSegment MarketSegment { get; }
        bool IsVivofit { get; }
        bool IsAccountBased { get; }
        bool IsAntActivityTracker { get; }
        bool IsLegacyDevice { get; }
        bool IsSupported { get; }
        bool SupportsConnect { get; }
        bool IsWifiScale { get; }
        bool SupportsCanineConnect { get; }
        bool SupportsOneTimeSetup { get; }
        bool IsAnt { get; }
        bool IsRenbeDex { get; }
        bool SupportsWorldWideCoverage { get; }
        bool IsGemini { get; }
        bool IsAoem { get; }
        bool UsesWebUpdater { get; }
    }
}
