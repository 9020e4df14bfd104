/*
 * Validates a WriteAudioRequest and copies the values WriteAudioOperation needs into read-only
 * fields, together with the caller's progress sink. Device, AudioFile and its identifier and
 * friendly name must be non-null, and exactly one of ComputerPath and SourceDownload must be set.
 * Any failed check throws before a field is assigned. The identifier and friendly name come from
 * the nested AudioFile, while the slot number comes from the outer request.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Hunting
{
    public class WriteAudioOperationRequest : IOperationRequest
    {
        #region Properties

        /// <summary>
        /// The fields are set only in the constructor, so an instance is a fixed snapshot of the
        /// request it was built from.
        /// </summary>
        private readonly IDetailedDevice m_device;
        private readonly string m_identifier;
        private readonly string m_friendlyName;
        private readonly int m_slotNumber;
        private readonly string m_computerPath;
        private readonly IDownloadable m_sourceDownload;
        private readonly IReadOnlyList<ISoftwareUpdate> m_software;
        private readonly string m_defaultFriendlyName;
        private readonly IProgress<IOperationStatus> m_progress;

        public IDetailedDevice Device => m_device;
        public string Identifier => m_identifier;
        public string FriendlyName => m_friendlyName;
        public int SlotNumber => m_slotNumber;
        public string ComputerPath => m_computerPath;
        public IDownloadable SourceDownload => m_sourceDownload;
        public IReadOnlyList<ISoftwareUpdate> Software => m_software;
        public string DefaultFriendlyName => m_defaultFriendlyName;
        public IProgress<IOperationStatus> Progress => m_progress;

        #endregion Properties

        #region Construction

        public WriteAudioOperationRequest(WriteAudioRequest request, IProgress<IOperationStatus> progress)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (request.Device == null)
            {
                throw new ArgumentException("request.Device can not be null");
            }

            if (request.AudioFile == null)
            {
                throw new ArgumentException("request.AudioFile can not be null");
            }

            // Only null is rejected here, so an empty identifier or friendly name passes.
            if (request.AudioFile.Identifier == null)
            {
                throw new ArgumentException("request.AudioFile.Identifier can not be null");
            }

            if (request.AudioFile.FriendlyName == null)
            {
                throw new ArgumentException("request.AudioFile.FriendlyName can not be null");
            }

            // A path "a.mp3" with no download passes, and an empty path with a download passes;
            // both or neither throws. An empty-string path counts as absent.
            if (!(string.IsNullOrEmpty(request.ComputerPath) ^ request.SourceDownload == null))
            {
                throw new ArgumentException("Either the request.ComputerPath XOR the request.SourceUrl must be populated.");
            }

            m_device = request.Device;
            m_identifier = request.AudioFile.Identifier;
            m_friendlyName = request.AudioFile.FriendlyName;
            m_slotNumber = request.SlotNumber;
            m_computerPath = request.ComputerPath;
            m_sourceDownload = request.SourceDownload;
            // Software and DefaultFriendlyName are not checked. WriteAudioOperation later calls
            // Software.ToList(), so a null list fails there rather than here.
            m_software = request.Software;
            m_defaultFriendlyName = request.DefaultFriendlyName;
            m_progress = progress;
        }

        #endregion Construction
    }
}
