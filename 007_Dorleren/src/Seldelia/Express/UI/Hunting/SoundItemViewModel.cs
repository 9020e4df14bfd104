/*
 * Represents one numbered sound slot in the hunting button sound selection. It starts from an
 * AudioFile, copying that file's friendly name and slot number. Its change command opens a modal
 * change-sound dialog, built by an injected factory from the hunting audio updates and the slot's
 * current file. When the dialog returns a file, the slot's name and file are replaced and bindings
 * are notified; a null result leaves the slot as it was.
 */
namespace Dorleren.Omt.Express.UI.Hunting
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using Dorleren.Omt.Express.UI.Util;
    using Dorleren.Omt.Service.Hunting;
    using Dorleren.Omt.Express.UI.Navigation;
    using Dorleren.Omt.Service.Update.Software;

    /// <summary>
    /// Provides the logic for the Hunting Button configuration sound selection.
    /// </summary>
    public class SoundItemViewModel : ViewModelBase
    {
        #region Private Members

        private readonly IList<ISoftwareUpdate> m_huntingAudioSoftwareUpdates;
        private readonly INavigationService m_navigationService;
        /// <summary>
        /// Called on each change command to build a new dialog view model from the update list and
        /// the file the slot holds at that moment.
        /// </summary>
        private readonly Func<IList<ISoftwareUpdate>, AudioFile, ChangeSoundViewModel> m_changeSoundViewModelFactory;
        private string m_friendlyName;
        private AudioFile m_audioFile;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Gets the numberic index used by OPS.
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// Gets or sets the name of the sound.
        /// </summary>
        public string FriendlyName
        {
            get => m_friendlyName;
            set => Set(() => FriendlyName, ref m_friendlyName, value);
        }

        /// <summary>
        /// Selected audio file for this item
        /// </summary>
        public AudioFile AudioFile
        {
            get => m_audioFile;
            private set => Set(() => AudioFile, ref m_audioFile, value);
        }

        /// <summary>
        /// Gets the change command.
        /// </summary>
        /// <value>
        /// The change command.
        /// </value>
        public ICommand ChangeCommand { get; }

        #endregion Public Properties

        #region Constructors

        public SoundItemViewModel(
            AudioFile file,
            IList<ISoftwareUpdate> huntingAudioSoftwareUpdates,
            INavigationService navigationService,
            Func<IList<ISoftwareUpdate>, AudioFile, ChangeSoundViewModel> changeSoundViewModelFactory)
        {
            // The file is dereferenced here, so a null file throws; none of the other arguments
            // are checked. Backing fields are assigned directly, so no change notification is
            // raised during construction.
            m_friendlyName = file.FriendlyName;
            m_audioFile = file;
            m_huntingAudioSoftwareUpdates = huntingAudioSoftwareUpdates;
            m_navigationService = navigationService;
            m_changeSoundViewModelFactory = changeSoundViewModelFactory;
            // Index is fixed to the slot number of the first file and is not updated when
            // ChangeSound replaces the file.
            Index = file.SlotNumber;
            ChangeCommand = new RelayCommand(ChangeSound);
        }

        #endregion Constructors

        #region Private Methods

        private void ChangeSound()
        {
            // ShowModal returns the dialog's result, so the code below runs only after the dialog
            // has closed.
            AudioFile newAudioFile = m_navigationService.ShowModal(
                m_changeSoundViewModelFactory(m_huntingAudioSoftwareUpdates, AudioFile),
                true,
                ModalType.Generic);
            // A null result from the dialog keeps the current name and file.
            if (newAudioFile != null)
            {
                // The name is copied from the new file before the file itself is stored, and each
                // setter raises its own notification.
                FriendlyName = newAudioFile.FriendlyName;
                AudioFile = newAudioFile;
            }
        }

        #endregion Private Methods
    }
}
