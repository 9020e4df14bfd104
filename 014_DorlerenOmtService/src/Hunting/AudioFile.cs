/*
 * Immutable description of one audio slot entry: an identifier, a display name, a slot number,
 * whether it is the built-in tone, and an optional path on the device. The enumeration operation
 * builds these, and the write request and response carry them.
 */
using System;
using System.Runtime.Serialization;


namespace Dorleren.Omt.Service.Hunting
{
    [DataContract]
    public class AudioFile
    {
        /// <summary>
        /// Identifier given to entries that stand for the built-in tone rather than a file stored
        /// in a slot.
        /// </summary>
        public const string Tone = "TONE";

        private readonly string m_identifier;
        private readonly string m_friendlyName;
        private readonly int m_slotNumber;
        private readonly bool m_isEmbedded;

        public string Identifier
        {
            get { return m_identifier; }
        }

        public string FriendlyName
        {
            get { return m_friendlyName; }
        }

        public int SlotNumber
        {
            get { return m_slotNumber; }
        }

        public bool IsEmbedded
        {
            get { return m_isEmbedded; }
        }

        public string DevicePath { get; }

        public AudioFile(string id, string friendlyName, int slot, bool isEmbedded, string devicePath = null)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentException("id can not be empty");
            }

            // Save off required parameters
            m_identifier = id;
            m_slotNumber = slot;
            m_isEmbedded = isEmbedded;
            DevicePath = devicePath;

            // Save off optional parameters
            m_friendlyName = friendlyName;
            // A blank friendly name falls back to the identifier, so new AudioFile("3", " ", 3,
            // false) reports FriendlyName "3".
            if (string.IsNullOrWhiteSpace(m_friendlyName))
            {
                m_friendlyName = id;
            }
        }
    }
}
