/*
 * Bundles an ANT-FS host channel response code with its transfer and authentication bytes.
 */
using ANT_Managed_Library.ANTFS;

namespace DeviceManagement.Ant
{
    public struct AntResponse
    {
        public ANTFS_HostChannel.Response Code;
        public byte[] TransferData;
        public byte[] AuthData;
    }
}
