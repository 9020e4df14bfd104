/*
 * Wraps a write request and a progress sink for a fit settings write. The constructor checks that
 * the request, its device and its settings are all present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeviceManagement.Fit;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using FitSetting = DeviceManagement.Fit.FitSetting;

namespace Dorleren.Omt.Service.Operation.FitSettings
{
    public class WriteFitSettingsOperationRequest : IOperationRequest
    {
        private readonly WriteFitSettingsRequest m_request;
        private readonly IProgress<IOperationStatus> m_progress;
        
        public IDetailedDevice Device => m_request.Device;
        /// <summary>
        /// Each get builds a new read-only copy of the request's current settings. The request is
        /// kept by reference, so the null fallback applies only if Settings is cleared after
        /// construction.
        /// </summary>
        public IReadOnlyList<FitSetting> Settings => (m_request.Settings ?? Enumerable.Empty<FitSetting>()).ToList().AsReadOnly();
        public IProgress<IOperationStatus> Progress => m_progress;

        public WriteFitSettingsOperationRequest(WriteFitSettingsRequest request, IProgress<IOperationStatus> progress)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (request.Device == null)
            {
                throw new ArgumentException("request.Device can not be null");
            }

            if (request.Settings == null)
            {
                throw new ArgumentException("request.Settings can not be null");
            }

            m_request = request;
            m_progress = progress;
        }
    }
}
