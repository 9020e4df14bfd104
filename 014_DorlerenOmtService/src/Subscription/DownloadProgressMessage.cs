/*
 * Message pairing a string id with a transfer progress object; the constructor takes the id first,
 * in the reverse of the property order.
 */
using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Service.Subscription {
    public class DownloadProgressMessage : IMessage {
        public ITransferProgress DownloadProgress { get; }
        public string Id { get; }

        public DownloadProgressMessage( string id, ITransferProgress downloadProgress )
        {
            DownloadProgress = downloadProgress;
            Id = id;
        }
    }
}
