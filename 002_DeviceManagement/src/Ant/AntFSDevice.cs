/*
 * A detected ANT device tagged DeviceType.AntFS, with all fields from AntDevice.
 */
using ANT_Managed_Library.ANTFS;
using Utilities;

namespace DeviceManagement.Ant;

internal class AntFSDevice : AntDevice
{
    public AntFSDevice(ANTFS_SearchResults sr, PairingStatus pairingStatus)
        : base(sr, pairingStatus, DeviceType.AntFS)
    { }
}
