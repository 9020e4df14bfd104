/*
 * Messages announcing a changed ANT stick status or an ANT device with new data.
 */
using DeviceManagement.Ant;
using Services;

namespace DeviceManagement.Messages
{
    public record AntStickStatusChangedMessage(AntStickStatus AntStickStatus) : IMessage;
    public record AntDeviceHasNewDataMessage(IAntDevice Device) : IMessage;
}
