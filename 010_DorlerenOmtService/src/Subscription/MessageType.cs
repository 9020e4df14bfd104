/*
 * Wire codes for MessageContainer.MessageType. The values follow declaration order from None = 0,
 * so inserting or reordering members changes the numbers that clients receive.
 */
using System.ComponentModel;

namespace Dorleren.Omt.Service.Subscription
{
    [DefaultValue(MessageType.None)]
    public enum MessageType
    {
        None = 0,
        Message,
        Update,
        DownloadProgress,
        DeviceChanged,
        AntStickStatusChanged,
        OperationStatus,
        SyncStarted,
        SyncCompleted,
        NewAntDataDetected,
        DeviceConnectionChanged,
        AccountAdded,
        AccountRemoved,
        ChartsFound,
        DeviceDetailsFailed
    }
}
