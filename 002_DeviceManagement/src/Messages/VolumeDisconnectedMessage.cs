/*
 * Message announcing that a volume belonging to the given device has disconnected.
 */
using Services;

namespace DeviceManagement.Messages
{
    public record VolumeDisconnectedMessage(IDevice Device) : IMessage
    {
    }
}
