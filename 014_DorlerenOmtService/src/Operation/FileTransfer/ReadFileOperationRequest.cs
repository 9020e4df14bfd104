/*
 * Immutable request naming the device file to read and where to send progress. The device and a
 * non-blank source path are required; progress may be omitted, and then it stays null.
 */
using System;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class ReadFileOperationRequest : IOperationRequest
    {
        private readonly IDetailedDevice m_device;
        private readonly string m_sourcePath;
        private readonly IProgress<IOperationStatus> m_progress;

        public IDetailedDevice Device => m_device;

        public string SourcePath => m_sourcePath;

        public IProgress<IOperationStatus> Progress => m_progress;

        public ReadFileOperationRequest(IDetailedDevice device, string sourcePath, IProgress<IOperationStatus> progress = null)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // Whitespace-only paths are rejected as well, and even a null path gets
            // ArgumentException rather than ArgumentNullException.
            if (String.IsNullOrWhiteSpace(sourcePath))
            {
                throw new ArgumentException("sourcePath can not be empty");
            }

            m_device = device;
            m_sourcePath = sourcePath;
            m_progress = progress;
        }

    }
}
