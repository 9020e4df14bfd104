// Stand-in for the ANT library's reading of the pairings an ANT stick keeps from the factory, which
// 016's AntManager calls and the ANT library stand-in in stubs/Ant does not hold. With no stick here
// there are none. Once stubs/Ant gives ANT_Device this member, its own takes precedence over this one.
using System.Collections.Generic;

namespace ANT_Managed_Library
{
    public static class AntDevicePairing
    {
        /// <summary>A device paired with the stick at the factory.</summary>
        public struct FactoryPairing
        {
            public uint DeviceId;
        }

        public static IEnumerable<FactoryPairing> getFactorySavedPairingInfo(this ANT_Device device)
        {
            return new FactoryPairing[0];
        }
    }
}
