/*
 * Runs the RenbeDex protocol from RenbeDexDeviceManagerBase over an ANT link. GetIoLinkHandle
 * passes CreateAntLink a callback that forwards each packet through AntManager.ManualTransfer. The
 * callback copies the unmanaged packet into a managed array, sends it with a 60000 timeout, and
 * copies the reply into newly allocated unmanaged memory. Errors are turned into
 * SendPacketResponseCode values instead of exceptions.
 */
using ANT_Managed_Library.ANTFS;
using DeviceManagement.RenbeDex;

namespace DeviceManagement.Ant;

internal class AntRenbeDexDeviceManager
    : RenbeDexDeviceManagerBase, IDeviceAuthentication, IDisposable
{
    private readonly AntRenbeDexDevice _device;
    private readonly AntManager _antManager;
    private readonly SendPacketCallback _sendPacketCallback;

    public AntRenbeDexDeviceManager(AntRenbeDexDevice device, AntManager antManager)
        : base(device)
    {
        _device = device;
        _antManager = antManager;
        // Created once and kept in a field, so every link handle gets the same delegate instance.
        _sendPacketCallback = SendDorlerenPacket;
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    bool IDeviceAuthentication.AuthenticateDevice(string clientName)
    {
        return _antManager.AuthenticateDevice(_device.UnitId, clientName);
    }

    protected override IoLinkHandle GetIoLinkHandle()
    {
        return CreateAntLink(_device.UnitId, _sendPacketCallback);
    }

    private SendPacketResponseCode SendDorlerenPacket(
        IntPtr packet,
        uint packetSize,
        IntPtr queue,
        out uint responseSize,
        out IntPtr response)
    {
        var sendBytes = new byte[packetSize];
        System.Runtime.InteropServices.Marshal.Copy(
            packet, sendBytes, 0, sendBytes.Length);
        // Outputs are cleared before the transfer, so every failure return leaves size zero and a
        // null pointer.
        responseSize = 0;
        response = IntPtr.Zero;

        byte[] responseBytes;
        try
        {
            responseBytes = _antManager.ManualTransfer(_device.UnitId, sendBytes, 60000);
        }
        catch (AntResponseException ex)
        {
            // Response 6 maps to AntTimeout and response 9 to AntAuthenticateReject. Any other ANT
            // response becomes Retry, and any other exception becomes Failed.
            SendPacketResponseCode responseCode = ex.Code switch
            {
                (ANTFS_HostChannel.Response)6 =>
                    SendPacketResponseCode.AntTimeout,
                (ANTFS_HostChannel.Response)9 =>
                    SendPacketResponseCode.AntAuthenticateReject,
                _ => SendPacketResponseCode.Retry
            };
            return responseCode;
        }
        catch
        {
            return SendPacketResponseCode.Failed;
        }

        responseSize = (uint)responseBytes.Length;
        // This method allocates the memory and hands it to the caller through response. It does
        // not free it.
        response = System.Runtime.InteropServices.Marshal.AllocHGlobal(
            responseBytes.Length);
        System.Runtime.InteropServices.Marshal.Copy(
            responseBytes, 0, response, responseBytes.Length);
        return SendPacketResponseCode.Ok;
    }
}
