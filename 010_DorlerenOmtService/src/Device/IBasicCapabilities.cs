using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Represents the basic features and capabilities of a device and contains boolean flags that describe those characteristics
    /// </summary>
    public interface IBasicCapabilities
    {
        /// <summary>
        /// Defines which market segment the device belongs to.
        /// </summary>
        MarketSegment MarketSegment { get; }

        /// <summary>
        /// Gets a boolean value which defines if this vivo product.
        /// </summary>
        bool IsVivofit { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is account based, meaning there is an account system on the service for this device.
        /// </summary>
        bool IsAccountBased { get; }

        /// <summary>
        /// get a boolean value which defines if this is an ant activity tracker.
        /// </summary>
        bool IsAntActivityTracker { get; }

        /// <summary>
        /// Gets a boolean value which defines if this is a legacy device
        /// </summary>
        bool IsLegacyDevice { get; }

        /// <summary>
        /// Gets a boolean value which defines if this is a supported device for registration to an account on OMT
        /// </summary>
        bool IsSupported { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device can be synchronized with Dorleren Connect. 
        /// </summary>
        bool SupportsConnect { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device supports running wifi scale communication
        /// </summary>
        bool IsWifiScale { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device supports running canine Connect communication
        /// </summary>
        bool SupportsCanineConnect { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device needs only one time setup flow
        /// </summary>
        bool SupportsOneTimeSetup { get; }

        /// <summary>
        /// Gets a boolean value which defines if this is an ANT device
        /// </summary>
        bool IsAnt { get; }

        /// <summary>
        /// Gets a boolean which indicates wheter it is a RenbeDex device.
        /// </summary>
        bool IsRenbeDex { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device supports world wide coverage
        /// </summary>
        bool SupportsWorldWideCoverage { get; }

        /// <summary>
        /// Gets a boolean value which defines if this is a Lorneren Gemini device
        /// </summary>
        bool IsGemini { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is a Dorleren OEM AOEM device
        /// </summary>
        bool IsAoem { get; }

        /// <summary>
        /// Gets a property indicating whether or not this device uses the web updater
        /// </summary>
        bool UsesWebUpdater { get; }
    }
}
