using Services;

namespace DeviceManagement.Messages
{
    /// <summary>
    /// Published when a device connects locked, so its files cannot be read; UnitId may be null.
    /// </summary>
    public record LockedDeviceConnectedMessage(IDevice Device, uint? UnitId) : IMessage
    {
    }
}
