/*
 * Describes one sound offered in the hunting sound library, either a custom file or a downloadable
 * sound. The custom flag, identifier and file path are fixed at construction. The friendly name,
 * slot, deleted flag and import result raise change notifications when set. The constructor
 * rejects blank text values, so every instance has a non-empty identifier, path and name.
 */
using GalaSoft.MvvmLight;
using System;

namespace Dorleren.Omt.Express.UI.Hunting
{
    public class AvailableSoundItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Factory signature that matches the constructor, so callers create items with the same
        /// four arguments.
        /// </summary>
        public delegate AvailableSoundItemViewModel SoundFactory(
            bool isCustom,
            string identifier,
            string filePath,
            string friendlyName);

        private readonly bool m_isCustom;
        private readonly string m_identifier;
        private readonly string m_filePath;
        private string m_friendlyName;
        private int m_slot;
        private bool m_importedSuccessfully;
        private bool m_isDeleted;

        public AvailableSoundItemViewModel(
            bool isCustom,
            string identifier,
            string filePath,
            string friendlyName)
        {
            // Null, empty and whitespace-only values all fail these checks, and each failure
            // throws an ArgumentException that names the argument.
            if (string.IsNullOrWhiteSpace(identifier))
            {
                throw new ArgumentException("identifier can not be empty");
            }

            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentException("filePath can not be empty");
            }

            if (string.IsNullOrWhiteSpace(friendlyName))
            {
                throw new ArgumentException("friendlyName can not be empty");
            }

            m_isCustom = isCustom;
            m_identifier = identifier;
            m_filePath = filePath;
            // Assigned through the properties, so change notification is also raised during
            // construction.
            FriendlyName = friendlyName;
            IsDeleted = false;
        }

        public bool IsCustom => m_isCustom;

        public string Identifier => m_identifier;

        public string FilePath => m_filePath;

        public string FriendlyName
        {
            get { return m_friendlyName; }
            set
            {
                Set(() => FriendlyName, ref m_friendlyName, value);
            }
        }

        public bool IsDeleted
        {
            get { return m_isDeleted; }
            set
            {
                Set(() => IsDeleted, ref m_isDeleted, value);
            }
        }

        /// <summary>
        /// Stays 0 unless set. ChangeSoundViewModel sets it to the slot number on the sound
        /// currently in that slot.
        /// </summary>
        public int Slot
        {
            get { return m_slot; }
            set
            {
                Set(() => Slot, ref m_slot, value);
            }
        }

        public bool ImportedSuccessfully
        {
            get { return m_importedSuccessfully; }
            set
            {
                Set(() => ImportedSuccessfully, ref m_importedSuccessfully, value);
            }
        }
    }
}
