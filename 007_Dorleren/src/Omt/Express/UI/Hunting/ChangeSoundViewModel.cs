/*
 * Drives a dialog where the user picks a hunting sound for one device audio slot (1 to 3),
 * previews sounds and writes the choice to the device. The constructor validates its inputs, then
 * starts loading the sound library right away, exposes the load as LoadingTask and marks the sound
 * currently in the slot. Playback goes through a single ISoundPlayer field, which is stopped
 * before any new preview, save or cancel. Saving checks device communication and runs the write as
 * SavingTask. It then shows a success or error notification and closes or cancels the dialog, and
 * the written AudioFile becomes the dialog Result.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Hunting;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Software;
using GalaSoft.MvvmLight.Command;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Hunting
{
    public class ChangeSoundViewModel : DialogViewModelBase<AudioFile>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        // Services
        private readonly INavigationService m_navigationService;
        private readonly INotificationManager m_notificationManager;
        private readonly IDeviceService m_deviceService;
        private readonly IHuntingService m_huntingService;

        // Factories
        private readonly Func<string, ISoundPlayer> m_playerFactory;

        // Members
        private readonly IClientDevice m_device;
        /// <summary>
        /// Hunting audio updates, used both as the library source and to resolve downloads for
        /// non-custom sounds. A list copy of them is passed with every write request.
        /// </summary>
        private readonly IList<ISoftwareUpdate> m_huntingAudioSoftwareUpdates;
        private readonly AudioFile m_audioFile;
        private List<AvailableSoundItemViewModel> m_sounds;
        /// <summary>
        /// Only the most recently created preview player is kept, so that player is the one stopped
        /// on play, save and cancel.
        /// </summary>
        private ISoundPlayer m_player;
        private AvailableSoundItemViewModel m_selectedItem;
        private readonly TaskAdapter m_loadingTask;
        private TaskAdapter m_savingTask;
        private readonly RelayCommand<string> m_playCommand;

        public List<AvailableSoundItemViewModel> Sounds
        {
            get { return m_sounds; }
            private set { Set(() => Sounds, ref m_sounds, value); }
        }

        public AvailableSoundItemViewModel SelectedItem
        {
            get { return m_selectedItem; }
            set { Set(() => SelectedItem, ref m_selectedItem, value); }
        }

        /// <summary>
        /// Closing is blocked only while a save is executing. Before the first save, SavingTask is
        /// null, so closing is allowed.
        /// </summary>
        public override bool CanClose => SavingTask == null || !SavingTask.IsExecuting;

        public TaskAdapter LoadingTask => m_loadingTask;

        public TaskAdapter SavingTask
        {
            get => m_savingTask;
            private set => Set(() => SavingTask, ref m_savingTask, value);
        }

        public RelayCommand<string> PlayCommand => m_playCommand;

        public IAsyncCommand SaveCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ChangeSoundViewModel(
            INavigationService navigationService,
            INotificationManager notificationManager,
            ISerializationHelper serializationHelper,
            IDeviceService deviceService,
            IHuntingService huntingService,
            IClientDevice device,
            IList<ISoftwareUpdate> huntingAudioSoftwareUpdates,
            Func<string, ISoundPlayer> playerFactory,
            AudioFile audioFile)
        {
            if (navigationService == null)
            {
                throw new ArgumentNullException(nameof(navigationService));
            }

            if (notificationManager == null)
            {
                throw new ArgumentNullException(nameof(notificationManager));
            }

            if (serializationHelper == null)
            {
                throw new ArgumentNullException(nameof(serializationHelper));
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (huntingService == null)
            {
                throw new ArgumentNullException(nameof(huntingService));
            }

            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (huntingAudioSoftwareUpdates == null)
            {
                throw new ArgumentNullException(nameof(huntingAudioSoftwareUpdates));
            }

            if (playerFactory == null)
            {
                throw new ArgumentNullException(nameof(playerFactory));
            }

            if (audioFile == null)
            {
                throw new ArgumentNullException(nameof(audioFile));
            }

            // Slot numbers outside 1 to 3, such as 0 or 4, are rejected before any field is set.
            if (audioFile.SlotNumber < 1 || audioFile.SlotNumber > 3)
            {
                throw new ArgumentException($"{nameof(audioFile.SlotNumber)} must be between 1 and 3");
            }

            m_navigationService = navigationService;
            m_notificationManager = notificationManager;
            m_deviceService = deviceService;
            m_huntingService = huntingService;
            m_device = device;
            m_huntingAudioSoftwareUpdates = huntingAudioSoftwareUpdates;
            m_playerFactory = playerFactory;
            m_audioFile = audioFile;
            // Starts empty so the list is non-null while the load below runs, and LoadUpdatesAsync
            // replaces it when done.
            Sounds = new List<AvailableSoundItemViewModel>();
            // The load starts here, during construction. The serialization helper is used only for
            // this load and is not stored.
            m_loadingTask = new TaskAdapter(LoadUpdatesAsync(serializationHelper, huntingAudioSoftwareUpdates));
            m_playCommand = new RelayCommand<string>(OnPlay);
            SaveCommand = new AsyncCommand(SaveAsync);
            // Stops any preview before cancelling, so the preview ends together with the dialog.
            CancelCommand = new RelayCommand(() =>
            {
                if (m_player != null)
                {
                    m_player.Stop();
                }

                CancelDialog();
            });
        }

        private async Task LoadUpdatesAsync(ISerializationHelper serializationHelper, IList<ISoftwareUpdate> huntingAudioSoftwareUpdates)
        {
            var loadedSounds = await SoundLibraryUtils.LoadSoundsAsync(serializationHelper, huntingAudioSoftwareUpdates);

            // Only the first sound whose identifier matches the slot's current file gets the slot
            // number. If nothing matches, no sound is marked.
            var currentSound = loadedSounds.FirstOrDefault(s => s.Identifier == m_audioFile.Identifier);
            if (currentSound != null)
            {
                currentSound.Slot = m_audioFile.SlotNumber;
            }

            // Assigning a new list raises the Sounds change notification, which adding items to
            // the old List would not do.
            Sounds = loadedSounds;
        }

        private void OnPlay(string filePath)
        {
            if (m_player != null)
            {
                m_player.Stop();
            }

            // Each preview creates a new player for the given path, and the result of TryPlay is
            // not checked.
            m_player = m_playerFactory(filePath);
            m_player.TryPlay();
        }

        private async Task SaveAsync(CancellationToken token)
        {
            if (m_player != null)
            {
                m_player.Stop();
            }

            // The not-connected modal is shown only when the device is not ready. The save stops
            // only if that modal also returns false; a true result lets the save continue.
            if (!await m_device.IsCommunicationReadyAsync(m_deviceService) &&
                !m_navigationService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic))
            {
                return;
            }

            // Assigned before awaiting, so CanClose stays false for the whole write.
            SavingTask = new TaskAdapter(WriteAudioFileAsync());

            await SavingTask.Completion;

            // The outcome is chosen by SavingTask.InnerException. No exception closes the dialog
            // with a success banner. A NotEnoughSpaceException shows a space message naming the
            // device model. Anything else shows a generic error. Both failure paths log a warning
            // and cancel the dialog.
            if (SavingTask.InnerException == null)
            {
                var notification = NotificationBanner.CreateNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Success,
                    Resources.ChangesSaved,
                    "Dorleren.Omt.Express.UI.Hunting.SoundsNotifications",
                    null,
                    NotificationPriorityLevel.Normal);

                m_notificationManager.AddNotification(notification);

                CloseDialog();
            }
            else if (SavingTask.InnerException is NotEnoughSpaceException)
            {
                Logger.Warn(SavingTask.InnerException, "Failed to change the hunting audio sound on the device, not enough space.");
                string soundFilesSpaceError = string.Format(Resources.SoundFileDeviceSpaceError, m_device.Model);

                var notification = NotificationBanner.CreateNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Error, 
                    soundFilesSpaceError,
                    "Dorleren.Omt.Express.UI.Hunting.SoundsNotifications",
                    null,
                    NotificationPriorityLevel.Normal);

                m_notificationManager.AddNotification(notification);

                CancelDialog();
            }
            else
            {
                Logger.Warn(SavingTask.InnerException, "Failed to change the hunting audio sound on the device.");

                var notification = NotificationBanner.CreateNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Error,
                    Resources.ErrorSavingChanges,
                    "Dorleren.Omt.Express.UI.Hunting.SoundsNotifications",
                    null,
                    NotificationPriorityLevel.Normal);

                m_notificationManager.AddNotification(notification);

                CancelDialog();
            }
        }

        private async Task WriteAudioFileAsync()
        {
            // With no selection, nothing is written and no exception occurs, so SaveAsync reports
            // success and closes without Result being set here.
            if (SelectedItem == null)
            {
                return;
            }

            // The new file keeps the selected sound's identifier and name, but takes the slot
            // number of the file being replaced.
            var audioFile = new AudioFile(
                SelectedItem.Identifier, 
                SelectedItem.FriendlyName, 
                m_audioFile.SlotNumber, 
                false);

            WriteAudioRequest writeAudioFileRequest;

            // Custom sounds are written from their local file path. Other sounds are found in the
            // updates by a PartNumber equal to their identifier and are written from that update's
            // downloadable.
            if (SelectedItem.IsCustom)
            {
                writeAudioFileRequest = WriteAudioRequest.CreateFileRequest(
                    m_device.Device, 
                    audioFile, 
                    m_audioFile.SlotNumber, 
                    SelectedItem.FilePath, 
                    m_huntingAudioSoftwareUpdates.ToList(),
                    Resources.HuntingAudioToneFriendlyName);
            }
            else
            {
                var softwareUpdate = m_huntingAudioSoftwareUpdates.FirstOrDefault(u => u.PartNumber == SelectedItem.Identifier);

                writeAudioFileRequest = WriteAudioRequest.CreateDownloadRequest(
                    m_device.Device,
                    audioFile,
                    m_audioFile.SlotNumber,
                    softwareUpdate.Downloadable,
                    m_huntingAudioSoftwareUpdates.ToList(),
                    Resources.HuntingAudioToneFriendlyName);
            }

            // Starting the write returns a token, and the result is then awaited by passing that
            // token back in an OperationRequest.
            var response = m_huntingService.StartWriteAudio(writeAudioFileRequest);

            var operationRequest = new OperationRequest
            {
                Token = response.Token
            };

            var writeAudioResponse = await m_huntingService.GetWriteAudioResultAsync(operationRequest);

            // Set only after the write result arrives; SaveAsync then decides from the task
            // outcome whether to close or cancel.
            Result = writeAudioResponse.AudioFile;
        }
    }
}
