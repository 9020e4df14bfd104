/*
 * Drives the hunting sounds page. Construction starts LoadAsync at once: it fetches hunting audio
 * updates without cache, starts an audio enumeration on the device, awaits its result and wraps
 * each returned file in a slot item for SoundSlots. An exception, or fewer than three files, shows
 * a generic error modal and navigates back. The play command stops the current player, checks the
 * connection, copies any non-tone file from the device to a temp file and plays it. The library
 * command opens the sound library with the update list and the current slot files, and leaving the
 * page stops playback.
 */
namespace Dorleren.Omt.Express.UI.Hunting
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Autofac.Features.OwnedInstances;
    using DeviceManagement;
    using Dorleren.Omt.Device.IO.DotNet;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using NLog;
    using Dorleren.Omt.Express.UI.Adapters;
    using Dorleren.Omt.Express.UI.Navigation;
    using Dorleren.Omt.Express.UI.Notification;
    using Dorleren.Omt.Express.UI.Util;
    using Dorleren.Omt.Service.Device;
    using Dorleren.Omt.Service.Hunting;
    using Dorleren.Omt.Service.Operation;
    using Dorleren.Omt.Service.Shared.Locale;
    using Dorleren.Omt.Service.Update;
    using Dorleren.Omt.Service.Update.Software;
    using Properties;
    using Models;
    using IDeviceService = Dorleren.Omt.Service.Device.IDeviceService;

    /// <summary>
    /// This view model provides the logic for handling the user interactions with the Sounds Config.
    /// </summary>
    public class SoundsViewModel : ViewModelBase, INavigateAware, INotificationConsumer
    {
        #region Private Members

        /// <summary>
        /// Notification key that NotificationFilters pairs with the device filter built from the
        /// unit id.
        /// </summary>
        public const string SoundsNotifications = "Dorleren.Omt.Express.UI.Hunting.SoundsNotifications";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Null until LoadAsync succeeds; ViewLibrary substitutes an empty sequence while it is
        /// null.
        /// </summary>
        private IReadOnlyList<SoundItemViewModel> m_soundSlots;
        private readonly INavigationService m_navigationService;
        /// <summary>
        /// Set by LoadAsync from the update response and handed to every slot item and to the
        /// library view; null before that step completes.
        /// </summary>
        private List<ISoftwareUpdate> m_huntingAudioSoftwareUpdates;
        private readonly IHuntingService m_huntingService;
        private readonly IUpdateService m_updateService;
        private readonly Func<AudioFile, IList<ISoftwareUpdate>, SoundItemViewModel> m_soundItemFactory;
        private readonly Func<string, ISoundPlayer> m_playerFactory;
        private readonly Func<IList<ISoftwareUpdate>, IEnumerable<AudioFile>, Owned<SoundLibraryViewModel>> m_soundLibraryViewModelFactory;
        private readonly IClientDevice m_device;
        private readonly IDeviceService m_deviceService;
        /// <summary>
        /// Holds only the most recently created player; each play and each navigation away stop it
        /// first.
        /// </summary>
        private ISoundPlayer m_player;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether this can go back or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if this can go back; otherwise, <c>false</c>.
        /// </value>
        public bool CanGoBack => true;

        /// <summary>
        /// Gets a value indicating whether this can go back to root or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if this can go back to root; otherwise, <c>false</c>.
        /// </value>
        public bool CanGoBackToRoot => true;

        /// <summary>
        /// Gets the collection of notification filters to handle.
        /// </summary>
        /// <value>
        /// The notification filters.
        /// </value>
        public IEnumerable<NotificationFilter> NotificationFilters => new[]
        {
            NotificationFilter.CreateDeviceFilter(m_device.UnitId),
            NotificationFilter.CreateFilter(SoundsNotifications),
        };

        /// <summary>
        /// Gets the Read-Only List of Current Sounds
        /// </summary>
        public IReadOnlyList<SoundItemViewModel> SoundSlots
        {
            get => m_soundSlots;
            private set => Set(() => SoundSlots, ref m_soundSlots, value);
        }

        /// <summary>
        /// Gets the play command.
        /// </summary>
        /// <value>
        /// The play command.
        /// </value>
        public IAsyncCommand<SoundItemViewModel> PlayCommand { get; }

        /// <summary>
        /// Gets the view sound library command.
        /// </summary>
        /// <value>
        /// The view sound library command.
        /// </value>
        public ICommand ViewSoundLibraryCommand { get; }

        /// <summary>
        /// Task object for loading all of the sounds on the device.
        /// </summary>
        public TaskAdapter LoadingTask { get; }

        #endregion Public Properties

        #region Public Events

        /// <summary>
        /// Event used to publish navigation configuration settings for the Return/GoBack buttons
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
        {
            // The accessors are empty, so subscribing stores no handler and the event is never
            // raised.
            add
            {
            }
            remove
            {
            }
        }

        #endregion Public Events

        #region Constructors

        public SoundsViewModel(
            INavigationService navigationService,
            IClientDevice device,
            IHuntingService huntingService,
            IDeviceService deviceService,
            Func<IList<ISoftwareUpdate>, IEnumerable<AudioFile>, Owned<SoundLibraryViewModel>> soundLibraryViewModelFactory,
            IUpdateService updateService,
            Func<AudioFile, IList<ISoftwareUpdate>, SoundItemViewModel> soundItemFactory,
            Func<string, ISoundPlayer> playerFactory)
        {
            // Every dependency is required; each null check throws ArgumentNullException naming
            // the argument before any field is assigned.
            if (navigationService == null)
            {
                throw new ArgumentNullException(nameof(navigationService));
            }

            if (soundLibraryViewModelFactory == null)
            {
                throw new ArgumentNullException(nameof(soundLibraryViewModelFactory));
            }

            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (huntingService == null)
            {
                throw new ArgumentNullException(nameof(huntingService));
            }

            if (updateService == null)
            {
                throw new ArgumentNullException(nameof(updateService));
            }

            if (soundItemFactory == null)
            {
                throw new ArgumentNullException(nameof(soundItemFactory));
            }

            if (playerFactory == null)
            {
                throw new ArgumentNullException(nameof(playerFactory));
            }

            m_soundLibraryViewModelFactory = soundLibraryViewModelFactory;
            m_navigationService = navigationService;
            m_deviceService = deviceService;
            m_device = device;
            m_huntingService = huntingService;
            m_updateService = updateService;
            m_soundItemFactory = soundItemFactory;
            m_playerFactory = playerFactory;
            // Loading begins during construction, so this comes after all fields are assigned:
            // LoadAsync reads m_device and m_updateService synchronously before its first await.
            // The adapter is also given a short minimum execution time.
            LoadingTask = new TaskAdapter(LoadAsync(), UiConstants.MiniumExecutionTimeShort);
            // Plays are routed through PlaySoundAsync with the tapped slot item as the parameter.
            PlayCommand = new AsyncCommand<SoundItemViewModel>(PlaySoundAsync);
            ViewSoundLibraryCommand = new RelayCommand(ViewLibrary);
        }

        #endregion Constructors

        #region Event Reactions

        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            // Stops any playing sound and always returns true.
            m_player?.Stop();
            return true;
        }

        #endregion Event Reactions

        #region Private Methods

        private async Task LoadAsync()
        {
            try
            {
                // NoCache asks the update service for fresh data rather than a cached response.
                SoftwareUpdateRequest softwareRequest = new SoftwareUpdateRequest
                {
                    Device = m_device.Device,
                    Locale = LocaleHelper.GetDorlerenLocale(),
                    CacheLevel = Dorleren.Omt.Service.Utility.RequestCacheLevel.NoCache,
                };
                SoftwareUpdateResponse softwareResponse = await m_updateService.GetSoftwareUpdatesAsync(softwareRequest);
                m_huntingAudioSoftwareUpdates = softwareResponse.HuntingAudioFiles.ToList();

                EnumerateAudioRequest request = new EnumerateAudioRequest
                {
                    Device = m_device.Device,
                    Software = m_huntingAudioSoftwareUpdates,
                    DefaultAudioName = Resources.HuntingAudioToneFriendlyName,
                };
                // Enumeration takes two steps: the start call returns a token, and the poll
                // request carries that token to fetch the finished result.
                var startResponse = m_huntingService.StartAudioEnumeration(request);
                var pollRequest = new OperationRequest
                {
                    Token = startResponse.Token,
                };
                EnumerateAudioResponse response = await m_huntingService.GetAudioEnumerationAsync(pollRequest);

                // Check that the version of GHP is running on device supports the required OPS and Audio Files
                if (response.Files.Count < 3)
                {
                    // With fewer than three files, two for example, the error is shown, the page
                    // goes back and SoundSlots is left unset.
                    DisplayErrorAndExit();

                    return;
                }

                // Each enumerated file becomes one slot item, in enumeration order, and all items
                // share the same update list.
                SoundSlots = response.Files.Select(x =>
                {
                    return m_soundItemFactory(x, m_huntingAudioSoftwareUpdates);
                }).ToList();
            }
            catch (Exception ex)
            {
                // The exception is logged and the error modal and back navigation run, then it is
                // rethrown so the loading task ends faulted.
                Logger.Warn(ex, "Could not get pro control audio files");
                DisplayErrorAndExit();
                throw;
            }
        }

        /// <summary>
        /// Plays the sound asynchronous.
        /// </summary>
        /// <param name="soundItemVm"> The sound item vm.</param>
        /// <param name="cancellationToken"> The cancellation token.</param>
        /// <returns>A Task object of the operation.</returns>
        public async Task PlaySoundAsync(SoundItemViewModel soundItemVm, CancellationToken cancellationToken)
        {
            // Stopping first keeps one sound playing at a time, even if the steps below return
            // early or throw.
            m_player?.Stop();

            // Verify the device is not unplugged
            if (!await m_device.IsCommunicationReadyAsync(m_deviceService) 
                && !m_navigationService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic))
            {
                // Reached only when the device is not ready and the not-connected modal returns
                // false; a ready device skips the modal because the && short-circuits, and a true
                // result from the modal lets playback go on.
                return;
            }

            // The built-in tone is played from its fixed path without copying anything from the
            // device.
            string path = EnumerateAudioOperation.TonePath;

            // All other tones need a copy created
            if (soundItemVm.AudioFile.Identifier != "TONE")
            {
                // Every other file is copied from the device's internal storage into a new temp
                // file, which then becomes the path the player opens.
                path = Path.GetTempFileName();

                // Both streams are disposed before the player is created, so the copied file is
                // complete and closed when playback starts.
                using (Stream stream = await DeviceManagementInterop.GetDeviceManager(m_device.UnitId).OpenReadAsync(
                    soundItemVm.AudioFile.DevicePath,
                    StorageLocation.Internal))
                {
                    // GetTempFileName creates an empty file, so writing with OpenWrite leaves no
                    // stale bytes after the copied data.
                    using (var fs = File.OpenWrite(path))
                    {
                        await stream.CopyToAsync(fs);
                    }
                }
            }

            // A new player is built for every play; the previous one was already stopped at the
            // top of this method.
            m_player = m_playerFactory(path);
            // The result of TryPlay is not checked, so a failed play ends the command without any
            // message.
            m_player.TryPlay();
        }

        /// <summary>
        /// Views the library.
        /// </summary>
        public void ViewLibrary()
        {
            // Before loading finishes, SoundSlots is null and the library receives an empty file
            // list; the update list can also still be null at that point. The second argument
            // passed to Navigate is null.
            m_navigationService.Navigate(
                m_soundLibraryViewModelFactory(m_huntingAudioSoftwareUpdates, SoundSlots?.Select(x => x.AudioFile) ?? Enumerable.Empty<AudioFile>()),
                null);
        }

        /// <summary>
        /// Shows a single-option generic error modal and, once ShowModal returns, navigates back,
        /// so the page is left after the user dismisses the message.
        /// </summary>
        private void DisplayErrorAndExit()
        {
            MessageViewModel message = MessageViewModel.CreateSingleOptionMessage(
                Resources.GenericErrorTitle,
                Resources.GenericErrorMessage,
                Resources.OkButton);

            m_navigationService.ShowModal(message, true, ModalType.Generic);

            m_navigationService.GoBack();
        }

        #endregion Private Methods
    }
}
