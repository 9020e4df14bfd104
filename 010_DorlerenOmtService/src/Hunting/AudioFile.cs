using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Hunting
{
    /// <summary>
    /// Represents an audio file on disk or device.
    /// </summary>
    [DataContract]
    public class AudioFile
    {
        private readonly string m_identifier;
        private readonly string m_absolutePath;
        private readonly string m_friendlyName;
        private readonly int m_slotNumber;
        private readonly bool m_isEmbedded;
        /// <summary>
        /// This identifies the audio file.  For computer results identifier is the .mp3's absolute system path.
        /// </summary>
        public string Identifier
        {
            get { return m_identifier; }
        }
        public string AbsolutePath
        {
            get { return m_absolutePath; }
        }
        /// <summary>
        /// To be called "friendly name" in UI (generally GTTagInfo song title)
        /// </summary>
        public string FriendlyName
        {
            get { return m_friendlyName; }
        }
        /// <summary>
        /// What slot on the device to store this
        /// </summary>
        public int SlotNumber
        {
            get { return m_slotNumber; }
        }

        public bool IsEmbedded
        {
            get { return m_isEmbedded; }
        }

        public AudioFile(string id, string absolutePath, string friendlyName, int slot, bool isEmbedded)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentException("id can not be empty");
            }

            m_identifier = id;
            m_absolutePath = absolutePath;
            // Slot number and path are stored as given; no range or null check applies.
            m_slotNumber = slot;
            m_isEmbedded = isEmbedded;
            m_friendlyName = friendlyName;
            // A blank friendly name falls back to the identifier, which is already known to be
            // non-blank, so FriendlyName is never blank. For example, a null name with id "a.mp3"
            // gives "a.mp3".
            if (string.IsNullOrWhiteSpace(m_friendlyName))
            {
                m_friendlyName = id;
            }
        }
    }
}
