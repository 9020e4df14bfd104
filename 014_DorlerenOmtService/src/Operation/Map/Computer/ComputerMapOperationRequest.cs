using System;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Map.Computer
{
    /// <summary>
    /// The collection of data required to execute a <see cref="UpdateComputerMapOperation"/>.
    /// </summary>
    public class ComputerMapOperationRequest : IOperationRequest
    {
        private readonly IComputerMapUpdate m_update;
        private readonly IDetailedDevice m_device;
        private readonly IProgress<IOperationStatus> m_progress;

        /// <summary>
        /// Gets the update to apply.
        /// </summary>
        public IComputerMapUpdate Update => m_update;

        /// <summary>
        /// Gets the device to apply the update to.
        /// </summary>
        public IDetailedDevice Device => m_device;

        /// <summary>
        /// Gets the progress to report operation progress.
        /// </summary>
        public IProgress<IOperationStatus> Progress => m_progress;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComputerMapOperationRequest"/> class.
        /// </summary>
        /// <param name="request">The request for the operation.</param>
        /// <param name="progress">The progress reporting object.</param>
        public ComputerMapOperationRequest(UpdateComputerMapRequest request, IProgress<IOperationStatus> progress)
        {
            // Update and Device are copied unchecked and may be null. The operation constructor
            // rejects a null Update.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            m_update = request.Update;
            m_device = request.Device;
            m_progress = progress;
        }
    }
}
