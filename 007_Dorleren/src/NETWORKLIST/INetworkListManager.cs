/*
 * COM interop declarations for the Windows Network List Manager. Managed code can use them to read
 * Internet connectivity, to get networks and connections, and to receive callbacks when
 * connectivity changes.
 */
using System.Runtime.InteropServices;

namespace NETWORKLIST
{

    // https://docs.microsoft.com/en-us/windows/win32/api/netlistmgr/nf-netlistmgr-inetworklistmanager-get_isconnectedtointernet
    [ComImport, Guid("DCB00000-570F-4A9B-8D69-199FDBA5723B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetworkListManager
    {
        /// <summary>
        /// Members are declared in the native interface's slot order. Reordering them would route
        /// calls to the wrong native method.
        /// </summary>
        [DispId(0x1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        object GetNetworks([In] int Flags);

        [DispId(0x2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        object GetNetwork([In] System.Guid gdNetworkId);

        [DispId(0x3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        object GetNetworkConnections();

        [DispId(0x4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        object GetNetworkConnection([In] System.Guid gdNetworkConnectionId);
        [DispId(0x5)]
        bool IsConnectedToInternet { [DispId(0x5)] get; }
    }

    // https://docs.microsoft.com/en-us/windows/win32/api/netlistmgr/nf-netlistmgr-inetworklistmanagerevents-connectivitychanged
    [ComImport, Guid("DCB00001-570F-4A9B-8D69-199FDBA5723B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INetworkListManagerEvents
    {
        /// <summary>
        /// Windows calls a sink that implements this interface, passing the new connectivity as a
        /// flag value.
        /// </summary>
        void ConnectivityChanged([In] NLM_CONNECTIVITY newConnectivity);
    }

    /// <summary>
    /// Apart from zero, every value is a distinct power of two, so one reported value can combine
    /// several flags. Test them with a bitwise AND, not with equality.
    /// </summary>
    public enum NLM_CONNECTIVITY
    {
        NLM_CONNECTIVITY_DISCONNECTED = 0,
        NLM_CONNECTIVITY_IPV4_NOTRAFFIC = 1,
        NLM_CONNECTIVITY_IPV6_NOTRAFFIC = 2,
        NLM_CONNECTIVITY_IPV4_SUBNET = 16,
        NLM_CONNECTIVITY_IPV4_LOCALNETWORK = 32,
        NLM_CONNECTIVITY_IPV4_INTERNET = 64,
        NLM_CONNECTIVITY_IPV6_SUBNET = 256,
        NLM_CONNECTIVITY_IPV6_LOCALNETWORK = 512,
        NLM_CONNECTIVITY_IPV6_INTERNET = 1024
    }
}
