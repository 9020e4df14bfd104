/*
 * Immutable inputs for one audio enumeration: the device, the software updates used to resolve
 * display names, a default name for tones, and an optional progress sink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Hunting
{
    public class EnumerateAudioOperationRequest : IOperationRequest
    {
        private readonly IDetailedDevice m_device;
        private readonly IReadOnlyList<ISoftwareUpdate> m_softwares;
        private readonly string m_defaultFriendlyName;
        private readonly IProgress<IOperationStatus> m_progress;

        public IDetailedDevice Device
        {
            get { return m_device; }
        }

        public IReadOnlyList<ISoftwareUpdate> Softwares
        {
            get { return m_softwares; }
        }

        public string DefaultFriendlyName
        {
            get { return m_defaultFriendlyName; }
        }

        public IProgress<IOperationStatus> Progress
        {
            get { return m_progress; }
        }

        public EnumerateAudioOperationRequest(
            IDetailedDevice device, IEnumerable<ISoftwareUpdate> softwares, string defaultFriendlyName, IProgress<IOperationStatus> progress)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            m_device = device;
            // The updates are copied into a read-only list at construction, and a null sequence
            // becomes an empty list, so the operation can search Softwares without a null check.
            m_softwares = softwares != null ? softwares.ToList().AsReadOnly() : Enumerable.Empty<ISoftwareUpdate>().ToList().AsReadOnly();
            // May be null; the operation then names tones "Tone".
            m_defaultFriendlyName = defaultFriendlyName;
            // May be null; HuntingService passes null here.
            m_progress = progress;
        }
    }
}
