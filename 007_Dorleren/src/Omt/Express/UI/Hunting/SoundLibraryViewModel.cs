/*
 * Fills the page's sound list once, in the background. SoundLibraryUtils loads the maker's sounds
 * and the custom sounds, and each sound is given the slot of the device audio file with the same
 * identifier. Play replaces any sound already playing with a new player from the factory, and
 * leaving the page stops it. Delete and Undo only flip IsDeleted on a custom item, which stays in
 * the list, while import appends new WAV files. After each of these the whole list goes to
 * SaveCustomSounds, which writes only the custom items that are not marked deleted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Hunting;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Update.Software;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;

namespace Dorleren.Omt.Express.UI.Hunting
{
    /// <summary>
    /// The sound library page: every sound that can go into a device slot, with the slot each one
    /// is in now. Sounds can be played; custom sounds can be imported, deleted and restored, and the
    /// custom list is saved after each change.
    /// </summary>
    public class SoundLibraryViewModel : ViewModelBase, INavigateAware
    {
        private readonly ISerializationHelper m_serializationHelper;
        /// <summary>
        /// Makes a new player for a file path on every play request.
        /// </summary>
        private readonly Func<string, ISoundPlayer> m_playerFactory;
        /// <summary>
        /// A copy of the device's slot assignments taken at construction; later changes to the
        /// source collection are not seen.
        /// </summary>
        private readonly IList<AudioFile> m_audioFiles;
        /// <summary>
        /// The player started last, or null before the first play; it is kept so that it can be
        /// stopped.
        /// </summary>
        private ISoundPlayer m_player;

        public class SoundLibraryUpdatedEventArgs : EventArgs
        {
            public SoundLibraryUpdatedEventArgs(IEnumerable<AvailableSoundItemViewModel> updatedItems)
            {
                UpdatedItems = updatedItems;
            }

            public IEnumerable<AvailableSoundItemViewModel> UpdatedItems { get; }
        }

        /// <summary>
        /// Raised when sounds were added to the library, so the view can bring them into view.
        /// </summary>
        public event EventHandler<SoundLibraryUpdatedEventArgs> SoundLibraryUpdated;

        public ObservableCollection<AvailableSoundItemViewModel> Sounds { get; } = new ObservableCollection<AvailableSoundItemViewModel>();

        public TaskAdapter LoadingTask { get; }

        public RelayCommand<string> PlayCommand { get; }

        public RelayCommand<AvailableSoundItemViewModel> DeleteCommand { get; }

        public RelayCommand<AvailableSoundItemViewModel> UndoCommand { get; }

        public ICommand CustomImportCommand { get; }

        public bool CanGoBack => true;

        public bool CanGoBackToRoot => true;

        /// <summary>
        /// The empty accessors drop every subscription, so this page never raises the event.
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged { add { } remove { } }

        public SoundLibraryViewModel(
            ISerializationHelper serializationHelper,
            Func<string, ISoundPlayer> playerFactory,
            IList<ISoftwareUpdate> huntingAudioSoftwareUpdates,
            IEnumerable<AudioFile> audioFiles)
        {
            m_serializationHelper = serializationHelper ?? throw new ArgumentNullException(nameof(serializationHelper));
            m_playerFactory = playerFactory ?? throw new ArgumentNullException(nameof(playerFactory));
            // A null collection is treated as having no assigned slots.
            m_audioFiles = (audioFiles ?? Enumerable.Empty<AudioFile>()).ToList();

            PlayCommand = new RelayCommand<string>(OnPlay);
            // Only custom sounds can be deleted or restored; the maker's sounds and a null
            // parameter disable both commands.
            DeleteCommand = new RelayCommand<AvailableSoundItemViewModel>(item => SetDeleted(item, true), item => item != null && item.IsCustom);
            UndoCommand = new RelayCommand<AvailableSoundItemViewModel>(item => SetDeleted(item, false), item => item != null && item.IsCustom);
            CustomImportCommand = new RelayCommand(ImportCustomSound);
            // A null update list still lets the custom sounds load.
            LoadingTask = new TaskAdapter(LoadAsync(huntingAudioSoftwareUpdates ?? new List<ISoftwareUpdate>()), UiConstants.MiniumExecutionTimeShort);
        }

        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            // Stops playback so that no sound keeps playing after the page is left.
            m_player?.Stop();
            return true;
        }

        private async Task LoadAsync(IList<ISoftwareUpdate> huntingAudioSoftwareUpdates)
        {
            // Sounds are added one at a time, only after the whole list has loaded. FirstOrDefault
            // means that if two audio files share an identifier, the first one's slot is shown.
            foreach (var sound in await SoundLibraryUtils.LoadSoundsAsync(m_serializationHelper, huntingAudioSoftwareUpdates))
            {
                // A sound already in a slot shows that slot.
                var audioFile = m_audioFiles.FirstOrDefault(a => a.Identifier == sound.Identifier);
                if (audioFile != null)
                {
                    sound.Slot = audioFile.SlotNumber;
                }

                Sounds.Add(sound);
            }
        }

        private void OnPlay(string filePath)
        {
            // Only one sound plays at a time.
            m_player?.Stop();
            // A new player is made for every play; the previous one is stopped and not reused.
            m_player = m_playerFactory(filePath);
            m_player.TryPlay();
        }

        private void SetDeleted(AvailableSoundItemViewModel item, bool isDeleted)
        {
            // The item stays in Sounds so that Undo can flip it back. Saving drops a deleted item
            // from the file, and Undo writes it back.
            item.IsDeleted = isDeleted;
            SoundLibraryUtils.SaveCustomSounds(m_serializationHelper, Sounds);
        }

        private void ImportCustomSound()
        {
            var dialog = new OpenFileDialog { Filter = "WAV (*.wav)|*.wav", Multiselect = true };
            // Cancelling the dialog changes nothing and raises no event.
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            // Paths already in Sounds are skipped, deleted items included. For example,
            // C:\Calls\elk.wav becomes an item whose identifier and path are that path and whose
            // name is elk. ToList fixes the set of new items before any is added.
            var imported = dialog.FileNames
                .Where(path => Sounds.All(s => s.FilePath != path))
                .Select(path => new AvailableSoundItemViewModel(true, path, path, Path.GetFileNameWithoutExtension(path)) { ImportedSuccessfully = true })
                .ToList();
            foreach (var item in imported)
            {
                Sounds.Add(item);
            }

            // The list is saved and the event raised even when every chosen file was already
            // listed; in that case the event carries an empty list.
            SoundLibraryUtils.SaveCustomSounds(m_serializationHelper, Sounds);
            SoundLibraryUpdated?.Invoke(this, new SoundLibraryUpdatedEventArgs(imported));
        }
    }
}
