/*
 * Immutable description of one audio write to a device slot. It names the audio file, the target
 * slot and one source, either a path on the computer or a downloadable item. Instances come only
 * from the two factory methods; each sets exactly one source and leaves the other null, which is
 * the condition HuntingService.StartWriteAudio checks. The software list and default friendly name
 * are carried along unchanged.
 */
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Hunting
{
    public class WriteAudioRequest
    {
        private readonly IDetailedDevice m_device;
        private readonly AudioFile m_audioFile;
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

        public IReadOnlyList<ISoftwareUpdate> Software
        {
            // Each read wraps the stored list in a new read-only view. The list passed to the
            // factory is stored as given, so later changes to it show through.
            get { return m_software.AsReadOnly(); }
        }

        public string DefaultFriendlyName
        {
            get { return m_defaultFriendlyName; }
        }
        
        public static WriteAudioRequest CreateDownloadRequest(
            IDetailedDevice device, AudioFile audioFile, int slotNumber, IDownloadable sourceDownload, List<ISoftwareUpdate> software, string defaultFriendlyName)
        {
            return new WriteAudioRequest(device, audioFile, slotNumber, null, sourceDownload, software, defaultFriendlyName);
        }

        public static WriteAudioRequest CreateFileRequest(
            IDetailedDevice device, AudioFile audioFile, int slotNumber, string computerPath, List<ISoftwareUpdate> software, string defaultFriendlyName)
        {
            return new WriteAudioRequest(device, audioFile, slotNumber, computerPath, null, software, defaultFriendlyName);
        }

        /// <summary>
        /// The constructor checks nothing; HuntingService rejects a null Device or AudioFile before
        /// the request is used.
        /// </summary>
        private WriteAudioRequest(
            IDetailedDevice device, AudioFile audioFile, int slotNumber, string computerPath, IDownloadable sourceDownload, List<ISoftwareUpdate> software, string defaultFriendlyName)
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
