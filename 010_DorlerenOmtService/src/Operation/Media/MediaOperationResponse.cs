/*
 * Mutable result of a media operation: the token, an index of the media that succeeded, an index
 * of the media that failed, and a transfer state.
 */
using Dorleren.Omt.Service.Media;

namespace Dorleren.Omt.Service.Operation.Media
{
    public class MediaOperationResponse
    {
        public OperationToken Token { get; set; }
        public MediaIndex SuccessfulMedia { get; set; }
        public MediaIndex FailedMedia { get; set; }
        public TransferResponseState ResponseState { get; set; }

        /// <summary>
        /// Shorthand for a full success: no failed media and the Successful state.
        /// </summary>
        public MediaOperationResponse(OperationToken token, MediaIndex successfulMedia)
            : this(token, successfulMedia, null, TransferResponseState.Successful)
        {
        }

        public MediaOperationResponse(OperationToken token, MediaIndex successfulMedia, MediaIndex failedMedia, TransferResponseState transferResponse)
        {
            Token = token;
            SuccessfulMedia = successfulMedia;
            // A null failed index is replaced by a MediaIndex built from four nulls, so
            // FailedMedia is not null right after construction. The public setter can still set it
            // to null later.
            FailedMedia = failedMedia ?? new MediaIndex(null, null, null, null);
            ResponseState = transferResponse;
        }
    }
}
