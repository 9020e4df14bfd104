/*
 * Defines the request and response shapes for media operations. MediaOperationRequest is built
 * from a MediaUpdateRequest plus a progress sink; it requires a device and a media index and
 * copies the folder list and iTunes location as given. MediaOperationResponse carries the token,
 * the media that succeeded, the media that failed and an overall state, and its short constructor
 * means full success.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;


namespace Dorleren.Omt.Service.Operation.Media
{
    public class MediaOperationRequest : IOperationRequest
    {
        public IDetailedDevice Device { get; }


        public Service.Media.MediaIndex Media { get; }


        public IProgress<IOperationStatus> Progress { get; }

        public List<string> DefaultMediaFolders { get; }

        public string ITunesLibraryXmlLocation { get; }


        /// <exception cref="ArgumentNullException">Thrown if any of the required parameters are null</exception>
        public MediaOperationRequest(MediaUpdateRequest request,
            IProgress<IOperationStatus> progress)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // nameof(request.Device) yields only "Device" as the parameter name carried by the
            // exception.
            Device = request.Device ?? throw new ArgumentNullException(nameof(request.Device));
            Media = request.Media ?? throw new ArgumentNullException(nameof(request.Media));
            Progress = progress;
            DefaultMediaFolders = request.DefaultMediaFolders;
            ITunesLibraryXmlLocation = request.ITunesLibraryXmlLocation;
        }
    }


    public class MediaOperationResponse
    {
        public OperationToken Token { get; set; }

        public Service.Media.MediaIndex SuccessfulMedia { get; set; }
        public Service.Media.MediaIndex FailedMedia { get; set; }

        public TransferResponseState ResponseState { get; set; }


        public MediaOperationResponse(OperationToken token, Service.Media.MediaIndex successfulMedia) :
            this(token, successfulMedia, null, TransferResponseState.Successful)
        {
        }


        public MediaOperationResponse(OperationToken token, Service.Media.MediaIndex successfulMedia,
            Service.Media.MediaIndex failedMedia, TransferResponseState transferResponse)
        {
            Token = token;

            SuccessfulMedia = successfulMedia;
            // A null failed index is replaced by one built from four nulls, so callers can read
            // FailedMedia without a null check.
            FailedMedia = failedMedia ?? new Service.Media.MediaIndex(null, null, null, null);
            ResponseState = transferResponse;
        }
    }
}
