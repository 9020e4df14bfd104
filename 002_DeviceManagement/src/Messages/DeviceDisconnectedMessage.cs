/*
 * Message announcing that the given device has been disconnected.
 */
using Services;

namespace DeviceManagement.Messages
{
    public record DeviceDisconnectedMessage(IDevice Device) : IMessage
    {
    }
}
