/*
 * Wraps a write request and its progress sink for WriteFilesOperation, requiring both the request
 * and its device at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class WriteFilesOperationRequest : IOperationRequest
    {
        private readonly WriteFilesRequest m_request;
        private readonly IProgress<IOperationStatus> m_progress;

        public IDetailedDevice Device => m_request.Device;

        /// <summary>
        /// Each access copies the underlying list into a new read-only list and turns a null list
        /// into an empty one. Device, by contrast, is read from the wrapped request on every
        /// access.
        /// </summary>
        public IReadOnlyList<DataDestination> DataDestinations => (m_request.DataDestinations ?? Enumerable.Empty<DataDestination>()).ToList().AsReadOnly();

        public IReadOnlyList<DownloadDestination> DownloadDestinations => (m_request.DownloadDestinations ?? Enumerable.Empty<DownloadDestination>()).ToList().AsReadOnly();

        public IProgress<IOperationStatus> Progress => m_progress;

        public WriteFilesOperationRequest(WriteFilesRequest request, IProgress<IOperationStatus> progress = null)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            if (request.Device == null) throw new ArgumentException("request.Device can not be null");

            m_request = request;
            m_progress = progress;
        }
    }
}
