/*
 * Carries the inputs for a fit settings read. The target device must not be null. The progress
 * sink is stored as given, even null. The flag defaults to false and is handed to each settings
 * parser to decide whether settings outside the supported set are also read.
 */
using System;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Service.Operation.FitSettings
{
    public class ReadFitSettingsOperationRequest : IOperationRequest
    {
        private readonly IDetailedDevice m_device;
        private readonly bool m_readUnsupportedSettings;
        private readonly IProgress<IOperationStatus> m_progress;
        
        public IDetailedDevice Device => m_device;
        public bool ReadUnsupportedSettings => m_readUnsupportedSettings;
        public IProgress<IOperationStatus> Progress => m_progress;

        public ReadFitSettingsOperationRequest(IDetailedDevice device, IProgress<IOperationStatus> progress, bool readUnsupportedSettings = false)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            m_device = device;
            m_progress = progress;
            m_readUnsupportedSettings = readUnsupportedSettings;
        }
    }
}
