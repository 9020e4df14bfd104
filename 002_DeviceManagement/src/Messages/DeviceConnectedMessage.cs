/*
 * Message announcing a connected device, with an optional unit identifier that may be null.
 */
using Services;

namespace DeviceManagement.Messages
{
    public record DeviceConnectedMessage(IDevice Device, uint? UnitId) : IMessage
    {
    }
}
