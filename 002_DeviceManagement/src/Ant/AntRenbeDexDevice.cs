using ANT_Managed_Library.ANTFS;
using Utilities;

namespace DeviceManagement.Ant;

/// <summary>
/// A detected device tagged DeviceType.AntRenbeDex, with the same fields as any AntDevice.
/// </summary>
internal class AntRenbeDexDevice : AntDevice
{
    public AntRenbeDexDevice(ANTFS_SearchResults sr, PairingStatus pairingStatus)
        : base(sr, pairingStatus, DeviceType.AntRenbeDex)
    { }
}
