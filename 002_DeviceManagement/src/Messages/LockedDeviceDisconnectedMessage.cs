using Services;

namespace DeviceManagement.Messages
{
    /// <summary>
    /// Published when a locked device disconnects; carries only the device.
    /// </summary>
    public record LockedDeviceDisconnectedMessage(IDevice Device) : IMessage
    {
    }
}
