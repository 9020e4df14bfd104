/*
 * Describes one queued message as an IUpdate, with its id, data type, URL, size and app flags.
 */
namespace Dorleren.Omt.Service.Update.Connect
{
    public interface IConnectQueueItem : IUpdate
    {
        long MessageId { get; }

        string DeviceDataType { get; }

        string MessageUrl { get; }

        bool IsUrlAbsolute { get; }

        long Size { get; }

        string IqAppId { get; }

        string MessageType { get; }
        bool IsProtectedApp { get; }
    }
}
