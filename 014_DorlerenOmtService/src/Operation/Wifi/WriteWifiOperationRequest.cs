/*
 * Validates a WriteWifiRequest and captures its values, together with a progress reporter, in a
 * read-only request that WriteWifiOperation consumes.
 */
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;

using System;


namespace Dorleren.Omt.Service.Operation.Wifi
{
    public class WriteWifiOperationRequest : IOperationRequest
    {
        private readonly IDetailedDevice m_device;
        public IDetailedDevice Device { get { return m_device; } }

        private readonly IProgress<IOperationStatus> m_progress;
        public IProgress<IOperationStatus> Progress { get { return m_progress; } }

        private readonly string m_destinationPath;
        public string DestinationPath { get { return m_destinationPath; } }

        private readonly byte[] m_data;
        public byte[] Data { get { return m_data; } }

        private readonly bool m_shouldValidate;
        public bool ShouldValidate { get { return m_shouldValidate; } }

        public WriteWifiOperationRequest(WriteWifiRequest request, IProgress<IOperationStatus> progress)
        {
            // A null request throws ArgumentNullException, while a null device, path or data
            // throws ArgumentException instead. Empty paths and empty arrays pass these checks.
            if(request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if(request.Device == null)
            {
                throw new ArgumentException("Device cannot be null.");
            }

            if(request.DestinationPath == null)
            {
                throw new ArgumentException("DestinationPath cannot be null.");
            }

            if(request.Data == null)
            {
                throw new ArgumentException("Data cannot be null.");
            }

            m_device = request.Device;
            // Progress is not checked and may be null.
            m_progress = progress;
            m_destinationPath = request.DestinationPath;
            // The array is kept by reference, so later changes to the caller's array show up in
            // the write.
            m_data = request.Data;
            m_shouldValidate = request.ShouldValidate;
        }
    }
}
