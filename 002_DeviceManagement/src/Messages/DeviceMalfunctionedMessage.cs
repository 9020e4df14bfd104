/*
 * Message reporting that the given device has malfunctioned.
 */
using Services;

namespace DeviceManagement.Messages
{
    public record DeviceMalfunctionedMessage(IDevice Device) : IMessage
    {
    }
}
