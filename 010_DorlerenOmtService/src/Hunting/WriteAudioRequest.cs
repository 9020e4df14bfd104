using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Hunting
{
    /// <summary>
    /// Audio write request settings.
    /// </summary>
    public class WriteAudioRequest
    {
        /// <summary>
        /// The two factories are the only way to create a request: CreateFileRequest sets
        /// ComputerPath and leaves SourceDownload null, and CreateDownloadRequest does the reverse.
        /// </summary>
        private readonly IDetailedDevice m_device;
        private readonly AudioFile m_audioFile;
        /// <summary>
        /// Stored separately from AudioFile.SlotNumber; the two are never compared, so they can
        /// differ.
        /// </summary>
        private readonly int m_slotNumber;
        private readonly string m_computerPath;
        private readonly IDownloadable m_sourceDownload;
        private readonly List<ISoftwareUpdate> m_software;
        private readonly string m_defaultFriendlyName;

        public IDetailedDevice Device
        {
            get { return m_device; }
        }
        public AudioFile AudioFile
        {
            get { return m_audioFile; }
        }
        public int SlotNumber
        {
            get { return m_slotNumber; }
        }
        public string ComputerPath
        {
            get { return m_computerPath; }
        }
        public IDownloadable SourceDownload
        {
            get { return m_sourceDownload; }
        }

        /// <summary>
        /// The software list is stored as given, not copied, so later changes to the caller's list
        /// show through this view.
        /// </summary>
        public IReadOnlyList<ISoftwareUpdate> Software
        {
            get { return m_software.AsReadOnly(); }
        }

        public string DefaultFriendlyName
        {
            get { return m_defaultFriendlyName; }
        }

        /// <summary>
        /// Creates a new instance of <see cref="WriteAudioRequest"/> class for downloadable content.
        /// </summary>
        /// <param name="device">The <see cref="IDetailedDevice"/>.</param>
        /// <param name="audioFile">The <see cref="AudioFile"/>.</param>
        /// <param name="slotNumber">The slot number.</param>
        /// <param name="sourceDownload">The download content.</param>
        /// <param name="software">List of computer software for the communication package.</param>
        /// <param name="defaultFriendlyName">Default friendly name.</param>
        /// <returns>The new instance.</returns>
        public static WriteAudioRequest CreateDownloadRequest(IDetailedDevice device, AudioFile audioFile, int slotNumber, 
            IDownloadable sourceDownload, List<ISoftwareUpdate> software, string defaultFriendlyName)
        {
            // Passes null for the computer path, so ComputerPath is always null on a download
            // request.
            return new WriteAudioRequest(device, audioFile, slotNumber, null, sourceDownload, software, defaultFriendlyName);
        }

        /// <summary>
        /// Creates a new instance of <see cref="WriteAudioRequest"/> class for computer content.
        /// </summary>
        /// <param name="device">The <see cref="IDetailedDevice"/>.</param>
        /// <param name="audioFile">The <see cref="AudioFile"/>.</param>
        /// <param name="slotNumber">The slot number.</param>
        /// <param name="computerPath">The path on file system.</param>
        /// <param name="software">List of computer software for the communication package.</param>
        /// <param name="defaultFriendlyName">Default friendly name.</param>
        /// <returns>The new instance.</returns>
        public static WriteAudioRequest CreateFileRequest(IDetailedDevice device, AudioFile audioFile, int slotNumber, string computerPath, List<ISoftwareUpdate> software, string defaultFriendlyName)
        {
            // Passes null for the download, so SourceDownload is always null on a file request.
            return new WriteAudioRequest(device, audioFile, slotNumber, computerPath, null, software, defaultFriendlyName);
        }

        /// <summary>
        /// No argument is checked here. Device, audio file, software and default name are stored as
        /// given, and whichever source the factory did not use is null.
        /// </summary>
        private WriteAudioRequest(IDetailedDevice device, AudioFile audioFile, int slotNumber, string computerPath, IDownloadable sourceDownload, List<ISoftwareUpdate> software, string defaultFriendlyName)
        {
            m_device = device;
            m_audioFile = audioFile;
            m_slotNumber = slotNumber;
            m_computerPath = computerPath;
            m_sourceDownload = sourceDownload;
            m_software = software;
            m_defaultFriendlyName = defaultFriendlyName;
        }
    }
}
