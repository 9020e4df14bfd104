/*
 * Message announcing that a volume belonging to the given device has connected.
 */
using Services;

namespace DeviceManagement.Messages
{
    public record VolumeConnectedMessage(IDevice Device) : IMessage
    {
    }
}
