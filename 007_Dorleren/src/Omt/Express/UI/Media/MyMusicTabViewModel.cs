/*
 * Shows the computer's media library or a connected device's media by category, lets the user
 * select items, and either sends the selected local items to the device or removes the selected
 * device items. The constructor starts InitializePageAsync, which reads user settings, loads the
 * computer and device media indexes at the same time, flags computer items that also exist on the
 * device, and builds the list for the current category. A change of category goes through
 * SelectedCategoryChanged to PopulateMusicCollectionAsync, which is serialized by an AsyncLock and
 * ends in FilterMusicCollection. FilterMusicCollection searches and sorts _musicCollection into
 * FilteredMusicCollection; search text, sort field and sort order also call it directly. Each
 * item's PropertyChanged feeds MusicItemPropertyChanged, which recomputes the tri-state select-all
 * flag, the selected size and the play time. A device-change subscription handles unplugging, and
 * Dispose detaches the item handlers and that subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using System.IO;

using Autofac.Features.OwnedInstances;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Nito.AsyncEx;

using NLog;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Media;
using Dorleren.Omt.Service.Media;
using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.Subscription;

namespace Dorleren.Omt.Express.UI.Media {
    /// <summary>
    /// Defines the methods and properties for the music tab.
    /// </summary>
    public class MyMusicTabViewModel : ViewModelBase, IDisposable {
        public const string ItunesApplicationName = @"iTunes";
        /// <summary>
        /// Built once, when the type is initialized, from the user's Music folder.
        /// LoadComputerMediaAsync passes it as the library XML location only when MusicSource is
        /// not Manual.
        /// </summary>
        public static readonly string ItunesXmlPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), "iTunes", "iTunes Music Library.xml");

        private readonly IClientDevice _device;
        private readonly INavigationService _navService;
        private readonly IDeviceService _deviceService;
        private readonly INotificationManager _notificationManager;
        private readonly IOperationService _operationService;
        private readonly ISubService _subService;
        /// <summary>
        /// Used by AddFolders to build the folder picker. It returns an Autofac Owned wrapper, so
        /// the lifetime of the picker and its dependencies belongs to the holder of that wrapper.
        /// </summary>
        private readonly Func<IClientDevice, Owned<MultipleFolderPickerViewModel>> _pickerFactory;
        private readonly Func<IClientDevice, MusicSpaceMeterViewModel> _spaceMeterFactory;
        /// <summary>
        /// Builds the transfer progress dialog from the operation tokens, the direction and an item
        /// count. SendRemoveMusicAsync always passes a count of at least 1.
        /// </summary>
        private readonly Func<IEnumerable<OperationToken>, TransferDirection, int, TransferProgressViewModel> _progressDialogFactory;
        /// <summary>
        /// Builds the dialog shown by SendMusicPostProcessing when a send ends in a storage-limit
        /// or generic failure. It receives the failed media.
        /// </summary>
        private readonly Func<TransferResponseState, MediaIndex, TransferFailureViewModel> _transferFailureDialogFactory;
        private readonly Func<CacheDeviceAlbumArtOperationRequest, CacheDeviceAlbumArtOperation> _cacheAlbumArtOperationFactory;
        /// <summary>
        /// Builds the error dialog from title/count pairs that GetDuplicatePlaylists produces for
        /// playlist titles selected more than once.
        /// </summary>
        private readonly Func<IEnumerable<KeyValuePair<string, int>>, DuplicatePlaylistErrorViewModel> _duplicatePlaylistFactory;

        private MediaCategory _selectedCategory;
        /// <summary>
        /// Holds the category that was current before the last accepted change.
        /// LoadDeviceMediaAsync switches back to it when the device is not ready.
        /// </summary>
        private MediaCategory _previouslySelectedCategory;
        private TrackFilter _selectedTrackSort;
        private MusicSource _musicSource;
        private bool _isMediaEmpty;
        private bool _areFilteredItemsSelected;
        /// <summary>
        /// Tri-state backing for the select-all check box: true means every filtered item is
        /// selected or already on the device, null means some are, and false means none are or the
        /// list is empty. Several methods assign this field directly and raise the notification
        /// themselves, so the setter's select-all side effect does not run.
        /// </summary>
        private bool? _areAllFilteredItemsSelected;
        private bool _areItemsSelected;
        private bool _isSelected;
        private bool _isDeviceConnected;
        private string _searchFilterText;
        private bool _sortAscending;
        private string _selectedMediaPlayTime;
        /// <summary>
        /// Holds every item of the current category, before search and sort. Each item in it has
        /// MusicItemPropertyChanged attached, and PopulateMusicCollectionAsync replaces it as a
        /// whole.
        /// </summary>
        private List<MusicItemViewModel> _musicCollection;
        /// <summary>
        /// Holds the searched and sorted view of _musicCollection that is bound to the UI. It
        /// starts as the same list instance and becomes a separate list after the first filter.
        /// </summary>
        private List<MusicItemViewModel> _filteredMusicCollection;

        /// <summary>
        /// The constructor fills this with empty lists so that category checks work before loading
        /// ends. A failed load keeps the previous index.
        /// </summary>
        private MediaIndex _computerMediaIndex;
        /// <summary>
        /// Stays null until a device enumeration succeeds, and is set back to null when the device
        /// is removed. Null means no device media is known, and MarkMediaItemsExistingOnDeviceAsync
        /// skips its work in that case.
        /// </summary>
        private MediaIndex _deviceMediaIndex;

        private TaskAdapter _loadingTask;
        /// <summary>
        /// Held for the whole of each PopulateMusicCollectionAsync run, filtering included, so that
        /// overlapping category changes rebuild the list one after another and never at the same
        /// time.
        /// </summary>
        private readonly AsyncLock _populateLock = new AsyncLock();

        private bool _allFilteredItemsExistOnDevice;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The title name of the media tab.
        /// </summary>
        public string Title => Properties.Resources.MyMusic;

        /// <summary>
        /// The title of the local categories
        /// </summary>
        public string LocalCategoriesTitle => MusicSource == MusicSource.Manual ? Properties.Resources.MyMusic : Properties.Resources.ItunesLibraryTitle;

        /// <summary>
        /// The name of the device
        /// </summary>
        public string DeviceName { get; }

        /// <summary>
        /// Indicates whether the item is selected.
        /// </summary>
        public bool IsSelected { get => _isSelected; set => Set(ref _isSelected, value); }

        /// <summary>
        /// Indicates whether the device is connected
        /// </summary>
        public bool IsDeviceConnected { get => _isDeviceConnected; set => Set(ref _isDeviceConnected, value); }

        /// <summary>
        /// Indicates whether a local category is selected.
        /// </summary>
        public bool IsLocalCategorySelected => SelectedCategory is MediaCategory.LocalPlaylists or MediaCategory.LocalArtists or MediaCategory.LocalAlbums or MediaCategory.LocalSongs or MediaCategory.LocalGenres or MediaCategory.LocalPodcasts or MediaCategory.LocalAudiobooks;

        /// <summary>
        /// Switches the action button between send and remove, depending on whether the computer
        /// side or the device side is showing. PopulateMusicCollectionAsync raises its change
        /// notification because the value depends on SelectedCategory.
        /// </summary>
        public string SendRemoveButtonText => IsLocalCategorySelected ? Properties.Resources.SendToDevice : Properties.Resources.RemoveFromDevice;

        /// <summary>
        /// The message for an empty category.
        /// </summary>
        public string EmptyMediaMessage
        {
            get
            {
                // Covers all fourteen categories. Device messages add DeviceName, and any other
                // enum value throws ArgumentOutOfRangeException. Artists, albums, songs and genres
                // share the generic music wording because all four are built from tracks.
                return SelectedCategory switch {
                    MediaCategory.DeviceArtists or MediaCategory.DeviceAlbums or MediaCategory.DeviceSongs or MediaCategory.DeviceGenres => string.Format(Properties.Resources.EmptyDeviceMediaMessage, Properties.Resources.Music, DeviceName),
                    MediaCategory.LocalArtists or MediaCategory.LocalAlbums or MediaCategory.LocalSongs or MediaCategory.LocalGenres => string.Format(Properties.Resources.EmptyLocalMediaMessage, Properties.Resources.Music),
                    MediaCategory.LocalPlaylists => string.Format(Properties.Resources.EmptyLocalMediaMessage, Properties.Resources.Playlists),
                    MediaCategory.DevicePlaylists => string.Format(Properties.Resources.EmptyDeviceMediaMessage, Properties.Resources.Playlists, DeviceName),
                    MediaCategory.LocalPodcasts => string.Format(Properties.Resources.EmptyLocalMediaMessage, Properties.Resources.Podcasts),
                    MediaCategory.DevicePodcasts => string.Format(Properties.Resources.EmptyDeviceMediaMessage, Properties.Resources.Podcasts, DeviceName),
                    MediaCategory.LocalAudiobooks => string.Format(Properties.Resources.EmptyLocalMediaMessage, Properties.Resources.Audiobooks),
                    MediaCategory.DeviceAudiobooks => string.Format(Properties.Resources.EmptyDeviceMediaMessage, Properties.Resources.Audiobooks, DeviceName),
                    _ => throw new ArgumentOutOfRangeException(),
                };
            }
        }

        /// <summary>
        /// The filter text for the music list.
        /// </summary>
        public string SearchFilterText {
            get => _searchFilterText;
            set {
                // Set returns true only when the text actually changes, so assigning the same text
                // does not filter again.
                if (Set(() => SearchFilterText, ref _searchFilterText, value)) {
                    FilterMusicCollection();
                }
            }
        }

        /// <summary>
        /// Properties for each local media category.
        /// </summary>
        public List<MediaCategory> LocalCategoryList { get; }

        /// <summary>
        /// Properties for each device category.
        /// </summary>
        public List<MediaCategory> DeviceCategoryList { get; }

        /// <summary>
        /// Properties for each track sort.
        /// </summary>
        public List<TrackFilter> TrackSorts { get; }

        public MediaCategory SelectedCategory {
            get => _selectedCategory;
            set {
                // When the user chooses to stay in the discard dialog, the new value is never
                // stored. The queued notification re-reads the unchanged value so that the bound
                // selector returns to the current category. It is posted to the dispatcher rather
                // than raised inline, so it arrives after the control's own update of the binding.
                if (!DiscardSelections()) {
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                        RaisePropertyChanged(nameof(SelectedCategory));
                    }));
                    return;
                }

                // Recorded before Set, so it is overwritten even when the value does not change.
                // For example, going from LocalSongs to DeviceSongs leaves LocalSongs here.
                _previouslySelectedCategory = _selectedCategory;

                if (Set(() => SelectedCategory, ref _selectedCategory, value)) {
                    // IsLocalCategorySelected is computed from SelectedCategory and has no setter,
                    // so its change must be announced explicitly.
                    RaisePropertyChanged(nameof(IsLocalCategorySelected));
                    SelectedCategoryChanged();
                }
            }
        }

        public TrackFilter SelectedTrackSort {
            get => _selectedTrackSort;
            set {
                // A new sort field only re-sorts the existing items; the list is not rebuilt.
                if (Set(() => SelectedTrackSort, ref _selectedTrackSort, value)) {
                    FilterMusicCollection();
                }
            }
        }

        public bool SortAscending {
            get => _sortAscending;
            set {
                if (Set(ref _sortAscending, value)) {
                    FilterMusicCollection();
                }
            }
        }

        /// <summary>
        /// Filled by MusicItemPropertyChanged with the formatted total duration of the local
        /// selection. It is empty when that total is zero.
        /// </summary>
        public string SelectedMediaPlayTime { get => _selectedMediaPlayTime; set => Set(ref _selectedMediaPlayTime, value); }

        /// <summary>
        /// Indicates whether the local category is empty.
        /// </summary>
        public bool IsMediaEmpty { get => _isMediaEmpty; private set => Set(() => IsMediaEmpty, ref _isMediaEmpty, value); }

        /// <summary>
        /// Indicates whether any item in the category are selected.
        /// </summary>
        public bool AreFilteredItemsSelected { get => _areFilteredItemsSelected; private set => Set(() => AreFilteredItemsSelected, ref _areFilteredItemsSelected, value); }

        /// <summary>
        /// Indicates whether all items in the category are selected.
        /// </summary>
        public bool? AreAllFilteredItemsSelected {
            get => _areAllFilteredItemsSelected;
            set {
                // The stored value becomes true whenever the current value is null (partial) or
                // the incoming value is true; otherwise it becomes false. Clicking a partly
                // checked box therefore selects everything. Traced: null with false gives true,
                // true with false gives false, and false with true gives true. The setter can
                // never store null.
                if (Set(() => AreAllFilteredItemsSelected, ref _areAllFilteredItemsSelected, !_areAllFilteredItemsSelected.HasValue || value == true)) {
                    // Runs only when the stored value really changed, and pushes it to every
                    // filtered item.
                    SetAllMediaSelection(_areAllFilteredItemsSelected.GetValueOrDefault());
                }
            }
        }

        /// <summary>
        /// Computed over the whole unfiltered collection by MusicItemPropertyChanged.
        /// DiscardSelections reads it to decide whether leaving needs confirmation.
        /// </summary>
        public bool AreItemsSelected { get => _areItemsSelected; set => Set(() => AreItemsSelected, ref _areItemsSelected, value); }

        /// <summary>
        /// Indicates whether the selected category are songs.
        /// </summary>
        public bool SongCategorySelected => SelectedCategory is MediaCategory.LocalSongs or MediaCategory.DeviceSongs;

        /// <summary>
        /// List of items in the category to show in the UI.
        /// </summary>
        public List<MusicItemViewModel> FilteredMusicCollection { get => _filteredMusicCollection; set => Set(() => FilteredMusicCollection, ref _filteredMusicCollection, value); }

        /// <summary>
        /// The command to add media folders.
        /// </summary>
        public ICommand AddFoldersCommand { get; }

        /// <summary>
        /// The command to send the media.
        /// </summary>
        public IAsyncCommand SendRemoveMusicCommand { get; }

        /// <summary>
        /// The command to refresh the library.
        /// </summary>
        public IAsyncCommand RefreshLibraryCommand { get; }

        /// <summary>
        /// Event fired when the search filter is updated.
        /// </summary>
        public ICommand UpdateSearchFilter { get; }

        /// <summary>
        /// The view associated with the music space meter.
        /// </summary>
        public MusicSpaceMeterViewModel StorageView { get; }

        /// <summary>
        /// Replaced each time a load starts, whether by the constructor, a refresh, adding folders
        /// or reconnecting, so the view always binds to the newest load.
        /// </summary>
        public TaskAdapter LoadingTask { get => _loadingTask; private set => Set(() => LoadingTask, ref _loadingTask, value); }
        public MusicSource MusicSource { get => _musicSource; set => Set(ref _musicSource, value); }

        /// <summary>
        /// Uses the music-loading text only for the Manual source on the computer side; every other
        /// case uses the generic wait text.
        /// </summary>
        public string LoadingSpinnerText => (MusicSource == MusicSource.Manual && IsLocalCategorySelected)
            ? Properties.Resources.LoadingMusic
            : Properties.Resources.WaitAMoment;

        /// <summary>
        /// Set by MusicItemPropertyChanged to whether every filtered item exists on the device. It
        /// is true for an empty filtered list.
        /// </summary>
        public bool AllFilteredItemsExistOnDevice { get => _allFilteredItemsExistOnDevice; set => Set(ref _allFilteredItemsExistOnDevice, value); }

        public MyMusicTabViewModel(IClientDevice device, INavigationService navService, IDeviceService deviceService, INotificationManager notificationManager,
            IOperationService opService, ISubService subService, Func<IClientDevice, Owned<MultipleFolderPickerViewModel>> pickerFactory,
            Func<IClientDevice, MusicSpaceMeterViewModel> spaceMeterFactory, Func<IEnumerable<OperationToken>, TransferDirection, int, TransferProgressViewModel> progressDialogFactory,
            Func<TransferResponseState, MediaIndex, TransferFailureViewModel> transferFailureDialogFactory,
            Func<CacheDeviceAlbumArtOperationRequest, CacheDeviceAlbumArtOperation> cacheAlbumArtOperationFactory,
            Func<IEnumerable<KeyValuePair<string, int>>, DuplicatePlaylistErrorViewModel> duplicatePlaylistFactory) {
            // Every injected dependency is required, and a null one throws at construction before
            // any state is built.
            _device = device ?? throw new ArgumentNullException(nameof(device));
            _navService = navService ?? throw new ArgumentNullException(nameof(navService));
            _deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            _notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            _operationService = opService ?? throw new ArgumentNullException(nameof(opService));
            _subService = subService ?? throw new ArgumentNullException(nameof(subService));
            _pickerFactory = pickerFactory ?? throw new ArgumentNullException(nameof(pickerFactory));
            _spaceMeterFactory = spaceMeterFactory ?? throw new ArgumentNullException(nameof(spaceMeterFactory));
            _progressDialogFactory = progressDialogFactory ?? throw new ArgumentException(nameof(progressDialogFactory));
            _transferFailureDialogFactory = transferFailureDialogFactory ?? throw new ArgumentException(nameof(transferFailureDialogFactory));
            _cacheAlbumArtOperationFactory = cacheAlbumArtOperationFactory ?? throw new ArgumentNullException(nameof(cacheAlbumArtOperationFactory));
            _duplicatePlaylistFactory = duplicatePlaylistFactory ?? throw new ArgumentNullException(nameof(duplicatePlaylistFactory));

            // Index 0 of this list is the initial category chosen further down. The device list
            // below follows the same order, so the two sides correspond one to one.
            LocalCategoryList = new List<MediaCategory>() {
                MediaCategory.LocalPlaylists, MediaCategory.LocalArtists, MediaCategory.LocalAlbums, MediaCategory.LocalSongs, MediaCategory.LocalGenres, MediaCategory.LocalPodcasts, MediaCategory.LocalAudiobooks
            };

            DeviceCategoryList = new List<MediaCategory>() {
                MediaCategory.DevicePlaylists, MediaCategory.DeviceArtists, MediaCategory.DeviceAlbums, MediaCategory.DeviceSongs, MediaCategory.DeviceGenres, MediaCategory.DevicePodcasts, MediaCategory.DeviceAudiobooks
            };

            // Gives the first SelectedCategoryChanged, triggered a few lines below, an index with
            // empty lists to count. Without it, that call would dereference a null computer index
            // before loading finishes.
            _computerMediaIndex = new MediaIndex(new List<AudioBook>(), new List<Podcast>(), new List<Track>(), new List<Playlist>());

            TrackSorts = new List<TrackFilter>() {
                TrackFilter.Name, TrackFilter.Artist, TrackFilter.Album, TrackFilter.Genre, TrackFilter.Time
            };

            // These are assigned through the fields, not the properties, so no select-all or
            // filtering work runs before the collections below exist.
            _areAllFilteredItemsSelected = false;
            _sortAscending = true;

            _musicCollection = new List<MusicItemViewModel>();
            // Both fields point to the same empty list until FilterMusicCollection produces a
            // separate filtered list.
            _filteredMusicCollection = _musicCollection;

            DeviceName = _device.Model;
            StorageView = _spaceMeterFactory(_device);

            AddFoldersCommand = new RelayCommand(AddFolders);
            UpdateSearchFilter = new RelayCommand(FilterMusicCollection);
            SendRemoveMusicCommand = new AsyncCommand(SendRemoveMusicAsync);
            RefreshLibraryCommand = new AsyncCommand(RefreshLibraryAsync);

            // Goes through the setter. DiscardSelections returns true without a dialog because
            // nothing is selected yet, and if the value differs from the field's default, a first
            // population against the empty computer index starts.
            SelectedCategory = LocalCategoryList[0];
            SelectedTrackSort = TrackSorts[0];

            // InitializePageAsync runs synchronously up to its first await and then continues in
            // the background. The adapter exposes the task's completion to the loading view.
            LoadingTask = new TaskAdapter(InitializePageAsync(), UiConstants.MiniumExecutionTimeShort);
            // Dispose removes this subscription again.
            _subService.Subscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
        }

        /// <summary>
        /// Detaching the handlers stops old items from calling back into this view model. Only
        /// _musicCollection is walked, because it holds every item that was subscribed.
        /// </summary>
        public void Dispose() {
            if (_musicCollection != null) {
                foreach (var musicItemViewModel in _musicCollection) {
                    musicItemViewModel.PropertyChanged -= MusicItemPropertyChanged;
                }
            }
            _subService.Unsubscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
        }

        private async Task InitializePageAsync() {
            var userSettings = await SettingsManager.GetAsync<UserSettings>();
            // Has to be set before LoadComputerMediaAsync starts on the next line, because that
            // method reads MusicSource to decide whether to pass the library XML path. An unset
            // setting falls back to Manual.
            MusicSource = userSettings.MusicSource.GetValueOrDefault(MusicSource.Manual);

            // All three loads start here, before anything is awaited, so computer enumeration, the
            // space meter and device enumeration run at the same time.
            var tasks = new List<Task> { LoadComputerMediaAsync(), LoadMusicSpaceMeterAsync(), LoadDeviceMediaAsync() };
            IsDeviceConnected = await _device.IsCommunicationReadyAsync(_deviceService);
            await Task.WhenAll(tasks);

            // Needs both indexes, which is why it waits for WhenAll. The list is then rebuilt so
            // the new on-device flags show.
            await MarkMediaItemsExistingOnDeviceAsync();
            SelectedCategoryChanged();

            var cacheAlbumArtRequest = new CacheDeviceAlbumArtOperationRequest(_device.Device);
            var cacheAlbumArtOpereation = _cacheAlbumArtOperationFactory(cacheAlbumArtRequest);

            // Album art caching is started and discarded, so page initialization completes without
            // waiting for it.
            _ = _operationService.RunOperationAsync<bool>(_device.UnitId, cacheAlbumArtOpereation);
        }

        /// <summary>
        /// Calculates similar media between device and computer and marks similar media as "ExistsOnDevice"
        /// </summary>
        private Task MarkMediaItemsExistingOnDeviceAsync() {
            // Runs on the thread pool. Every computer item is first reset to false, and then the
            // items found in both indexes are set to true. Intersect yields the computer-side
            // objects and decides sameness by the element types' own equality. For example,
            // computer tracks A, B, C against device tracks B, C, D give A false and B, C true.
            return Task.Run(() => {
                // No need to mark existing media if there is no media on the device
                if (_deviceMediaIndex is null) {
                    // Returns before the reset, so flags from an earlier pass stay as they were.
                    return;
                }

                foreach (var playlist in _computerMediaIndex.Playlists) {
                    playlist.ExistsOnDevice = false;
                }
                foreach (var track in _computerMediaIndex.Tracks) {
                    track.ExistsOnDevice = false;
                }
                foreach (var podcast in _computerMediaIndex.Podcasts) {
                    podcast.ExistsOnDevice = false;
                }
                foreach (var audioBook in _computerMediaIndex.AudioBooks) {
                    audioBook.ExistsOnDevice = false;
                }

                foreach (var playlist in _computerMediaIndex.Playlists.Intersect(_deviceMediaIndex.Playlists)) {
                    playlist.ExistsOnDevice = true;
                }
                foreach (var track in _computerMediaIndex.Tracks.Intersect(_deviceMediaIndex.Tracks)) {
                    track.ExistsOnDevice = true;
                }
                foreach (var podcast in _computerMediaIndex.Podcasts.Intersect(_deviceMediaIndex.Podcasts)) {
                    podcast.ExistsOnDevice = true;
                }
                foreach (var audioBook in _computerMediaIndex.AudioBooks.Intersect(_deviceMediaIndex.AudioBooks)) {
                    audioBook.ExistsOnDevice = true;
                }
            });
        }

        private async Task RefreshLibraryAsync(CancellationToken token) {
            // The device index is not re-enumerated here; computer media is reloaded and compared
            // against the device index already held. The cancellation token is not passed to the
            // work.
            LoadingTask = new TaskAdapter(Task.Run(async () => {
                await LoadComputerMediaAsync();
                await MarkMediaItemsExistingOnDeviceAsync();
                SelectedCategoryChanged();
            }), UiConstants.MiniumExecutionTimeShort);

            // Awaiting the completion keeps the async command busy until loading, marking and
            // rebuilding have finished.
            await LoadingTask.Completion;
        }

        private async Task LoadComputerMediaAsync() {
            try {
                // Media is an index of nulls, and the library XML location is null for the Manual
                // source. In that case enumeration relies on the default music folders from
                // MusicHelpers.
                var request = new MediaUpdateRequest {
                    Device = _device.Device,
                    Media = new MediaIndex(null, null, null, null),
                    DefaultMediaFolders = MusicHelpers.DefaultUserMusicFolders(),
                    ITunesLibraryXmlLocation = MusicSource == MusicSource.Itunes
                        ? ItunesXmlPath
                        : null
                };

                // Starting the enumeration only returns a token; the result comes from the second
                // call, which waits on that token.
                var response = _operationService.StartLocalMediaEnumeration(request);
                var enumerationResponse = await _operationService.GetLocalMediaEnumerationResponseAsync(new OperationRequest {
                    Token = response.Token
                });

                _computerMediaIndex = enumerationResponse.SuccessfulMedia;
            } catch (Exception e) {
                // A failure is logged and the previous _computerMediaIndex is kept, so the page
                // still shows the last successful load.
                Logger.Error(e, "Failed to load local media");
            }

            // Assigned without notification; the next FilterMusicCollection recomputes the value
            // and raises the change.
            _areAllFilteredItemsSelected = false;
        }

        private async Task LoadDeviceMediaAsync() {
            // CheckIfCommunicationReadyAsync returns true when connected, otherwise the result of
            // the not-connected dialog. Only a false result stops here.
            if (!await CheckIfCommunicationReadyAsync()) {
                // Goes through the SelectedCategory setter, so the discard check and a rebuild can
                // run from here.
                SelectedCategory = _previouslySelectedCategory;
                return;
            }

            var request = new MediaUpdateRequest {
                Device = _device.Device,
                Media = new MediaIndex(null, null, null, null)
            };

            try {
                var response = _operationService.StartMediaVolumeEnumeration(request);
                var enumerationResponse = await _operationService.GetMediaVolumeEnumerationResponseAsync(new OperationRequest {
                    Token = response.Token
                });

                // On failure the catch below leaves _deviceMediaIndex unchanged, which may mean it
                // stays null.
                _deviceMediaIndex = enumerationResponse.SuccessfulMedia;
            } catch (Exception e) {
                Logger.Error(e, "Failed to load device media");
            }
        }

        private async Task LoadMusicSpaceMeterAsync() {
            // The meter is initialized before the connection check, so it shows a defined state
            // even when no device is ready.
            StorageView.InitializeMeter();
            IsDeviceConnected = await _device.IsCommunicationReadyAsync(_deviceService);

            if (IsDeviceConnected) {
                // Not awaited, so this method can finish before the meter has updated.
                StorageView.UpdateMeterAsync();
            }
        }

        /// <summary>
        /// Called when a filter is changed.
        /// </summary>
        private void SelectedCategoryChanged() {
            // Any selection made in the previous list no longer applies, so the selected-bytes
            // figure on the meter goes back to zero.
            StorageView.SetSelectedBytesValue(0);

            // The null-coalescing operator binds tighter than the conditional, so the empty
            // fallback applies only to a null device index. The computer index is used as it is.
            var mediaIndex = IsLocalCategorySelected ? _computerMediaIndex : _deviceMediaIndex ?? new MediaIndex(null, null, null, null);

            // Artists, albums, songs and genres all count Tracks, because those lists are all
            // built by grouping tracks. The default arm keeps the previous value for any other
            // enum value.
            IsMediaEmpty = SelectedCategory switch {
                MediaCategory.LocalPlaylists or MediaCategory.DevicePlaylists => mediaIndex.Playlists.Count is 0,
                MediaCategory.LocalPodcasts or MediaCategory.DevicePodcasts => mediaIndex.Podcasts.Count is 0,
                MediaCategory.LocalAudiobooks or MediaCategory.DeviceAudiobooks => mediaIndex.AudioBooks.Count is 0,
                MediaCategory.LocalArtists or MediaCategory.LocalAlbums or MediaCategory.LocalSongs or MediaCategory.LocalGenres or
                    MediaCategory.DeviceArtists or MediaCategory.DeviceAlbums or MediaCategory.DeviceSongs or MediaCategory.DeviceGenres => mediaIndex.Tracks.Count is 0,
                _ => IsMediaEmpty
            };

            // This is not awaited. The collection is rebuilt in the background, one rebuild after
            // another, and callers continue before FilteredMusicCollection is updated.
            PopulateMusicCollectionAsync();
        }

        private async Task PopulateMusicCollectionAsync() {
            // Held until the end of the method, including the final filtering, so a later rebuild
            // waits for this one to finish entirely.
            using var populating = await _populateLock.LockAsync();
            var items = new List<MusicItemViewModel>();
            // Captured before Task.Run. Unlike SelectedCategoryChanged, no fallback is applied for
            // a null device index; the switch below runs only when IsMediaEmpty is false.
            var mediaIndex = IsLocalCategorySelected ? _computerMediaIndex : _deviceMediaIndex;

            // The grouping and view-model creation run on the thread pool, so large libraries do
            // not block the UI thread.
            await Task.Run(() => {
                if (!IsMediaEmpty) {
                    switch (SelectedCategory) {
                        case MediaCategory.LocalPlaylists:
                        case MediaCategory.DevicePlaylists:
                            items = mediaIndex.Playlists.Select(i => new PlaylistViewModel(i)).ToList<MusicItemViewModel>();
                            break;

                        case MediaCategory.LocalArtists:
                        case MediaCategory.DeviceArtists:
                            // Tracks with the same Artist string form one ArtistViewModel. Tracks
                            // with a null artist form one group of their own, because GroupBy
                            // accepts null keys.
                            items = mediaIndex.Tracks
                                .GroupBy(i => i.Artist).Select(i => new ArtistViewModel(i.ToList()))
                                .ToList<MusicItemViewModel>();
                            break;

                        case MediaCategory.LocalAlbums:
                        case MediaCategory.DeviceAlbums:
                            // Compilation tracks are grouped by directory and album and shown
                            // under the VariousArtists text, so two compilations with the same
                            // name in different folders stay separate. For example, two
                            // compilation tracks in one folder with album "Hits" become one album
                            // of 2 tracks, while a non-compilation "Hits" by Z becomes its own
                            // album of 1.
                            var compliationAlbums = mediaIndex.Tracks
                                .Where(i => i.IsPartOfCompilation)
                                .GroupBy(i => new { i.DirectoryPath, i.Album })
                                .Select(i => new AlbumViewModel(i.ToList(), Properties.Resources.VariousArtists, i.Key.Album))
                                .ToList();

                            var artistAlbums = mediaIndex.Tracks
                                .Where(i => !i.IsPartOfCompilation)
                                .GroupBy(i => new { i.Artist, i.Album })
                                .Select(i => new AlbumViewModel(i.ToList(), i.Key.Artist, i.Key.Album))
                                .ToList();

                            // Compilation albums come first, followed by artist albums. Union
                            // drops any album that compares equal under AlbumViewModel's equality.
                            items = compliationAlbums.Union(artistAlbums).ToList<MusicItemViewModel>();
                            break;

                        case MediaCategory.LocalSongs:
                        case MediaCategory.DeviceSongs:
                            items = mediaIndex.Tracks
                                .Select(i => new TrackViewModel(i))
                                .ToList<MusicItemViewModel>();
                            break;

                        case MediaCategory.LocalGenres:
                        case MediaCategory.DeviceGenres:
                            items = mediaIndex.Tracks
                                .GroupBy(x => x.Genre).Select(i => new GenreViewModel(i.ToList())).ToList<MusicItemViewModel>();
                            break;

                        case MediaCategory.LocalPodcasts:
                        case MediaCategory.DevicePodcasts:
                            // Episodes sharing both artist and album form one podcast entry.
                            items = mediaIndex.Podcasts
                                .GroupBy(i => new { i.Artist, i.Album })
                                .Select(i => new PodcastViewModel(i.ToList(), i.Key.Artist, i.Key.Album))
                                .ToList<MusicItemViewModel>();
                            break;

                        case MediaCategory.LocalAudiobooks:
                        case MediaCategory.DeviceAudiobooks:
                            // Grouped by album first, then artist; the constructor still receives
                            // artist before album.
                            items = mediaIndex.AudioBooks
                                .GroupBy(i => new { i.Album, i.Artist })
                                .Select(i => new AudiobookViewModel(i.ToList(), i.Key.Artist, i.Key.Album))
                                .ToList<MusicItemViewModel>();
                            break;
                    }
                }

                // Unsubscribe from the PropertyChanged event of all items since they will no longer be useful
                if (_musicCollection != null) {
                    foreach (var musicItemViewModel in _musicCollection) {
                        musicItemViewModel.PropertyChanged -= MusicItemPropertyChanged;
                    }
                }
                // A copy of the new items. Each one gets the handler, so that selection changes
                // update the totals and the select-all state.
                _musicCollection = new List<MusicItemViewModel>(items);
                foreach (var musicItemViewModel in _musicCollection) {
                    musicItemViewModel.PropertyChanged += MusicItemPropertyChanged;
                }

                // clear the string for searching
                SearchFilterText = string.Empty;
            });

            // These values depend on SelectedCategory and the new list, so they are announced only
            // after the rebuild has finished.
            RaisePropertyChanged(nameof(SongCategorySelected));
            RaisePropertyChanged(nameof(EmptyMediaMessage));
            RaisePropertyChanged(nameof(SendRemoveButtonText));
            RaisePropertyChanged(nameof(AreAllFilteredItemsSelected));
            // Always filters here, because clearing the search text above filters only when the
            // text was non-empty.
            FilterMusicCollection();
        }

        /// <summary>
        /// Filters the music collection using the search filter text and updates the filtered list.
        /// </summary>
        private void FilterMusicCollection() {
            var mediaComparer = new MediaTagComparer();

            List<MusicItemViewModel> filteredMusicCollection;
            // Each helper casts _musicCollection to the view-model type of the selected category,
            // so the collection must already hold that category's items; any other element type
            // makes Cast throw.
            switch (SelectedCategory) {
                case MediaCategory.LocalSongs:
                case MediaCategory.DeviceSongs:
                    filteredMusicCollection = GetFilteredSongs(mediaComparer);
                    break;

                case MediaCategory.LocalAlbums:
                case MediaCategory.DeviceAlbums:
                    filteredMusicCollection = GetFilteredAlbums(mediaComparer);
                    break;

                case MediaCategory.LocalPlaylists:
                case MediaCategory.DevicePlaylists:
                    filteredMusicCollection = GetFilteredPlayLists(mediaComparer);
                    break;

                case MediaCategory.LocalArtists:
                case MediaCategory.DeviceArtists:
                    filteredMusicCollection = GetFilteredArtists(mediaComparer);
                    break;

                case MediaCategory.LocalGenres:
                case MediaCategory.DeviceGenres:
                    filteredMusicCollection = GetFilteredGenres(mediaComparer);
                    break;

                case MediaCategory.LocalPodcasts:
                case MediaCategory.DevicePodcasts:
                    filteredMusicCollection = GetFilteredPodcasts(mediaComparer);
                    break;

                case MediaCategory.LocalAudiobooks:
                case MediaCategory.DeviceAudiobooks:
                    filteredMusicCollection = GetFilteredAudiobooks(mediaComparer);
                    break;

                default:
                    // Reached only for a category outside the fourteen handled above, and sorts by
                    // Title alone.
                    filteredMusicCollection = SortAscending
                        ? _musicCollection.OrderBy(it => it.Title, mediaComparer).ToList()
                        : _musicCollection.OrderByDescending(it => it.Title, mediaComparer).ToList();
                    break;
            }

            // The field is written directly and the notification is raised explicitly, so the UI
            // refreshes even when the new list has the same contents.
            _filteredMusicCollection = filteredMusicCollection;
            // Calls the item handler with no sender to recompute the select-all state, totals and
            // flags for the new filtered list.
            MusicItemPropertyChanged(null, new PropertyChangedEventArgs(nameof(AreAllFilteredItemsSelected)));
            RaisePropertyChanged(nameof(FilteredMusicCollection));
        }

        private List<MusicItemViewModel> GetFilteredSongs(MediaTagComparer mediaComparer) {
            IEnumerable<TrackViewModel> filteredMusicCollection = _musicCollection.Cast<TrackViewModel>();
            // Whitespace-only text means no filter. Otherwise the text is trimmed and lowercased
            // and matched as a substring of name, artist or album; a null field never matches. For
            // example, "  Blue " becomes "blue" and matches the album "Kind of Blue".
            if (!string.IsNullOrWhiteSpace(SearchFilterText)) {
                var searchFilterLower = SearchFilterText.ToLowerInvariant().Trim();
                filteredMusicCollection = filteredMusicCollection.Where(track =>
                    (track.Track.Name?.ToLowerInvariant().Contains(searchFilterLower) ?? false) ||
                    (track.Track.Artist?.ToLowerInvariant().Contains(searchFilterLower) ?? false) ||
                    (track.Track.Album?.ToLowerInvariant().Contains(searchFilterLower) ?? false)
                );
            }

            // Artist, album and genre sorts break ties down to the track number, and a descending
            // sort reverses every key, not just the first. Time sorts by duration alone, and an
            // unknown sort value leaves the order unchanged.
            filteredMusicCollection = SelectedTrackSort switch {
                TrackFilter.Name => SortAscending
                    ? filteredMusicCollection.OrderBy(tr => tr.Track.Name, mediaComparer)
                    : filteredMusicCollection.OrderByDescending(tr => tr.Track.Name, mediaComparer),
                TrackFilter.Artist => SortAscending
                    ? filteredMusicCollection.OrderBy(tr => tr.Track.Artist, mediaComparer).ThenBy(tr => tr.Track.Album, mediaComparer).ThenBy(tr => tr.Track.Number)
                    : filteredMusicCollection.OrderByDescending(tr => tr.Track.Artist, mediaComparer).ThenByDescending(tr => tr.Track.Album, mediaComparer).ThenByDescending(tr => tr.Track.Number),
                TrackFilter.Album => SortAscending
                    ? filteredMusicCollection.OrderBy(tr => tr.Track.Album, mediaComparer).ThenBy(tr => tr.Track.Number)
                    : filteredMusicCollection.OrderByDescending(tr => tr.Track.Album, mediaComparer).ThenByDescending(tr => tr.Track.Number),
                TrackFilter.Genre => SortAscending
                    ? filteredMusicCollection.OrderBy(tr => tr.Track.Genre, mediaComparer).ThenBy(tr => tr.Track.Artist, mediaComparer).ThenBy(tr => tr.Track.Album, mediaComparer).ThenBy(tr => tr.Track.Number)
                    : filteredMusicCollection.OrderByDescending(tr => tr.Track.Genre, mediaComparer).ThenByDescending(tr => tr.Track.Artist, mediaComparer).ThenByDescending(tr => tr.Track.Album, mediaComparer).ThenByDescending(tr => tr.Track.Number),
                TrackFilter.Time => SortAscending
                    ? filteredMusicCollection.OrderBy(tr => tr.Track.Duration)
                    : filteredMusicCollection.OrderByDescending(tr => tr.Track.Duration),
                _ => filteredMusicCollection
            };
            // Copying the sequence into a new list runs the deferred query once here, so later
            // reads of the result do not run the query again.
            return new List<MusicItemViewModel>(filteredMusicCollection);
        }

        private List<MusicItemViewModel> GetFilteredAlbums(MediaTagComparer mediaComparer) {
            IEnumerable<AlbumViewModel> filteredMusicCollection = _musicCollection.Cast<AlbumViewModel>();
            if (!string.IsNullOrWhiteSpace(SearchFilterText)) {
                var searchFilterLower = SearchFilterText.ToLowerInvariant().Trim();
                // Albums match on Title only; artist and track names inside an album are not
                // searched.
                filteredMusicCollection = filteredMusicCollection.Where(album => album.Title?.ToLowerInvariant().Contains(searchFilterLower) ?? false);
            }

            filteredMusicCollection = SortAscending
                ? filteredMusicCollection.OrderBy(tr => tr.Title, mediaComparer)
                : filteredMusicCollection.OrderByDescending(tr => tr.Title, mediaComparer);
            return new List<MusicItemViewModel>(filteredMusicCollection);
        }

        private List<MusicItemViewModel> GetFilteredPlayLists(MediaTagComparer mediaComparer) {
            IEnumerable<PlaylistViewModel> filteredMusicCollection = _musicCollection.Cast<PlaylistViewModel>();
            if (!string.IsNullOrWhiteSpace(SearchFilterText)) {
                var searchFilterLower = SearchFilterText.ToLowerInvariant().Trim();
                // Playlists are matched on Title only, with the same trim and lowercase handling
                // as songs.
                filteredMusicCollection = filteredMusicCollection.Where(playlist => playlist.Title?.ToLowerInvariant().Contains(searchFilterLower) ?? false);
            }

            filteredMusicCollection = SortAscending
                ? filteredMusicCollection.OrderBy(tr => tr.Title, mediaComparer)
                : filteredMusicCollection.OrderByDescending(tr => tr.Title, mediaComparer);
            return new List<MusicItemViewModel>(filteredMusicCollection);
        }

        private List<MusicItemViewModel> GetFilteredArtists(MediaTagComparer mediaComparer) {
            IEnumerable<ArtistViewModel> filteredMusicCollection = _musicCollection.Cast<ArtistViewModel>();
            if (!string.IsNullOrWhiteSpace(SearchFilterText)) {
                var searchFilterLower = SearchFilterText.ToLowerInvariant().Trim();
                // Artists are matched and sorted by Title, using the same media tag comparer as
                // the other lists.
                filteredMusicCollection = filteredMusicCollection.Where(artist => artist.Title?.ToLowerInvariant().Contains(searchFilterLower) ?? false);
            }

            filteredMusicCollection = SortAscending
                ? filteredMusicCollection.OrderBy(tr => tr.Title, mediaComparer)
                : filteredMusicCollection.OrderByDescending(tr => tr.Title, mediaComparer);
            return new List<MusicItemViewModel>(filteredMusicCollection);
        }

        private List<MusicItemViewModel> GetFilteredGenres(MediaTagComparer mediaComparer) {
            IEnumerable<GenreViewModel> filteredMusicCollection = _musicCollection.Cast<GenreViewModel>();
            if (!string.IsNullOrWhiteSpace(SearchFilterText)) {
                var searchFilterLower = SearchFilterText.ToLowerInvariant().Trim();
                // Genres are matched on Title only, and the search text is trimmed and lowercased
                // as for songs.
                filteredMusicCollection = filteredMusicCollection.Where(genre => genre.Title?.ToLowerInvariant().Contains(searchFilterLower) ?? false);
            }

            filteredMusicCollection = SortAscending
                ? filteredMusicCollection.OrderBy(tr => tr.Title, mediaComparer)
                : filteredMusicCollection.OrderByDescending(tr => tr.Title, mediaComparer);
            return new List<MusicItemViewModel>(filteredMusicCollection);
        }

        private List<MusicItemViewModel> GetFilteredPodcasts(MediaTagComparer mediaComparer) {
            IEnumerable<PodcastViewModel> filteredMusicCollection = _musicCollection.Cast<PodcastViewModel>();
            if (!string.IsNullOrWhiteSpace(SearchFilterText)) {
                var searchFilterLower = SearchFilterText.ToLowerInvariant().Trim();
                // Podcasts are matched on Title only; episode names are not searched.
                filteredMusicCollection = filteredMusicCollection.Where(podcast => podcast.Title?.ToLowerInvariant().Contains(searchFilterLower) ?? false);
            }

            filteredMusicCollection = SortAscending
                ? filteredMusicCollection.OrderBy(tr => tr.Title, mediaComparer)
                : filteredMusicCollection.OrderByDescending(tr => tr.Title, mediaComparer);
            return new List<MusicItemViewModel>(filteredMusicCollection);
        }

        private List<MusicItemViewModel> GetFilteredAudiobooks(MediaTagComparer mediaComparer) {
            IEnumerable<AudiobookViewModel> filteredMusicCollection = _musicCollection.Cast<AudiobookViewModel>();
            if (!string.IsNullOrWhiteSpace(SearchFilterText)) {
                var searchFilterLower = SearchFilterText.ToLowerInvariant().Trim();
                // Audiobooks also match on Description, so a term found only in the description
                // still keeps the book in the list.
                filteredMusicCollection = filteredMusicCollection.Where(audiobook =>
                    (audiobook.Title?.ToLowerInvariant().Contains(searchFilterLower) ?? false) ||
                    (audiobook.Description?.ToLowerInvariant().Contains(searchFilterLower) ?? false));
            }

            filteredMusicCollection = SortAscending
                ? filteredMusicCollection.OrderBy(tr => tr.Title, mediaComparer)
                : filteredMusicCollection.OrderByDescending(tr => tr.Title, mediaComparer);
            return new List<MusicItemViewModel>(filteredMusicCollection);
        }

        /// <summary>
        /// When an item in the music collection changes, update the collection properties based on that item.
        /// </summary>
        private void MusicItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Reacts only to selection changes or to the explicit recompute requests that use the
            // select-all name; every other item property change is ignored.
            if (e.PropertyName is nameof(MusicItemViewModel.IsSelected) or nameof(AreAllFilteredItemsSelected)) {
                if (_filteredMusicCollection is null || _filteredMusicCollection.Count is 0) {
                    _areAllFilteredItemsSelected = false;
                }
                else if (_filteredMusicCollection.All(x => x.IsSelected.GetValueOrDefault(false) || x.ExistsOnDevice)) {
                    _areAllFilteredItemsSelected = true;
                }
                else if (_filteredMusicCollection.Any(x => (x.IsSelected ?? false) || x.IsSelected is null)) {
                    _areAllFilteredItemsSelected = null;
                }
                else {
                    _areAllFilteredItemsSelected = false;
                }

                // Size and play time are only computed for the computer side, where the selection
                // is what would be sent.
                if (IsLocalCategorySelected) {
                    var selectedMedia = GetSelectedMedia();

                    // Play time adds up the durations of playlists, audiobooks, podcasts and
                    // tracks in the selection. The byte total on the next line counts tracks,
                    // audiobooks and podcasts only.
                    var playTime = new TimeSpan(selectedMedia.Playlists.Sum(i => i.Duration.Ticks) +
                                                selectedMedia.AudioBooks.Sum(x => x.Duration.Ticks) + selectedMedia.Podcasts.Sum(x => x.Duration.Ticks) +
                                                selectedMedia.Tracks.Sum(x => x.Duration.Ticks));
                    StorageView.SetSelectedBytesValue(selectedMedia.Tracks.Sum(i => i.FileSize) + selectedMedia.AudioBooks.Sum(i => i.FileSize) + selectedMedia.Podcasts.Sum(i => i.FileSize));
                    SelectedMediaPlayTime = playTime != TimeSpan.Zero ? string.Format(Properties.Resources.TotalDuration, MusicHelpers.TimeSpanToString(playTime)) : string.Empty;
                }

                AllFilteredItemsExistOnDevice = _filteredMusicCollection.All(i => i.ExistsOnDevice);
                // True when all or some filtered items are selected, unless every filtered item is
                // already on the device. For example, a list made up only of on-device items gives
                // a tri-state of true but false here.
                AreFilteredItemsSelected = (_areAllFilteredItemsSelected.GetValueOrDefault() || _areAllFilteredItemsSelected is null) && !AllFilteredItemsExistOnDevice;
                // Parsed as IsSelected ?? (false || IsSelected is null), which still gives true
                // for selected and partly selected items. It checks the whole collection, so
                // selections hidden by the search still count.
                AreItemsSelected = _musicCollection.Any(x => x.IsSelected ?? false || x.IsSelected is null) && !_musicCollection.All(i => i.ExistsOnDevice);

                // Needed because the tri-state field was assigned directly above.
                RaisePropertyChanged(nameof(AreAllFilteredItemsSelected));
            }
        }

        private void AddFolders() {
            // Adding folders replaces the list, so unsent selections must be confirmed or kept
            // first.
            if (!DiscardSelections()) {
                return;
            }

            var folderPicker = _pickerFactory(_device);
            _navService.ShowModal(folderPicker.Value, true, ModalType.Generic);

            // Computer media is reloaded whatever the picker returned, then flags and list are
            // rebuilt; the device index is reused as it is.
            LoadingTask = new TaskAdapter(Task.Run(async () => {
                await LoadComputerMediaAsync();
                await MarkMediaItemsExistingOnDeviceAsync();
                SelectedCategoryChanged();
            }), UiConstants.MiniumExecutionTimeShort);
        }

        private async Task SendRemoveMusicAsync(CancellationToken token) {
            // Stops unless the device is connected or the not-connected dialog returns true.
            if (!await CheckIfCommunicationReadyAsync()) {
                return;
            }

            OperationToken op;

            var selectedMedia = GetSelectedMedia();

            TransferDirection direction;

            var duplicateItems = GetDuplicatePlaylists(selectedMedia);

            // Duplicate playlist titles block the whole transfer. For example, selecting playlists
            // "Road", "Road" and "Gym" shows the dialog with Road: 2, and nothing is sent.
            if (duplicateItems is not null && duplicateItems.Count > 0) {
                var duplicatePlaylistErrorView = _duplicatePlaylistFactory(duplicateItems);
                _navService.ShowModal(duplicatePlaylistErrorView, true, ModalType.Generic);
                return;
            }

            var request = new MediaUpdateRequest { Device = _device.Device, Media = selectedMedia };

            Task<MediaOperationResponse> mediaOperationTask;
            int contentCount;
            if (IsLocalCategorySelected) {
                contentCount = selectedMedia.ContentCount;
                // The computer side starts a transfer to the device and the device side starts a
                // deletion; both sides wait on the response by token.
                op = _operationService.StartTransferMediaIndexOperation(request).Token;
                direction = TransferDirection.Send;
                mediaOperationTask = _operationService.GetTransferMediaIndexResponseAsync(new OperationRequest { Token = op });
            }
            else {
                contentCount = selectedMedia.ContentCount;
                op = _operationService.StartDeleteMediaOperation(request).Token;
                direction = TransferDirection.Remove;
                mediaOperationTask = _operationService.GetDeleteMediaOperationResponseAsync(new OperationRequest { Token = op });
            }

            // Math.Max ensures the dialog receives at least 1, so an empty selection gives a count
            // of 1 rather than 0.
            var progressViewModel = _progressDialogFactory(new List<OperationToken> { op }, direction, Math.Max(contentCount, 1));

            // The async lambda makes ContinueWith return a nested task, which is unwrapped at the
            // end so the command waits for all the follow-up work. The token cancels the
            // continuation only if it is cancelled before the continuation starts.
            var task = mediaOperationTask.ContinueWith(async i => {
                var transferResponse = await i;

                // updates device contents
                if (IsLocalCategorySelected) {
                    SendMusicPostProcessing(transferResponse);
                }
                else {
                    RemoveMusicPostProcessing(transferResponse);
                }

                // After sending or removing, the device index is re-enumerated, the flags are
                // recomputed, the list is rebuilt and the meter is refreshed, in that order.
                await LoadDeviceMediaAsync();

                await MarkMediaItemsExistingOnDeviceAsync();
                SelectedCategoryChanged();
                await StorageView.UpdateMeterAsync();
            }, token);

            // Shown after the continuation is attached, so the dialog and the follow-up work both
            // follow the same operation token.
            _navService.ShowModal(progressViewModel, false, ModalType.Generic);

            await task.Unwrap();
        }

        private Dictionary<string, int> GetDuplicatePlaylists(MediaIndex selectedMedia) {
            // Groups the selected playlists by title and keeps only titles with more than one
            // entry; with no duplicates it returns an empty dictionary, never null.
            Dictionary<string, int> duplicateItems = (from x in selectedMedia.Playlists
                                                      group x by x.Title into g
                                                      select new { Title = g.Key, Count = g.Count() } into w
                                                      where w.Count > 1
                                                      orderby w.Count descending
                                                      select new { w.Title, w.Count }).ToDictionary(x => x.Title, x => x.Count);
            return duplicateItems;
        }

        private void RemoveMusicPostProcessing(MediaOperationResponse transferResponse) {
            // The error banner appears only when some media failed and the state is
            // GenericFailure; every other outcome is silent.
            if (!transferResponse.FailedMedia.IsEmpty && transferResponse.ResponseState == TransferResponseState.GenericFailure) {
                var notification = NotificationBanner.CreateNotification(NotificationType.WorkStatus,
                    NotificationDisplayType.Error, Properties.Resources.ErrorSavingChanges, $"{nameof(Dorleren)}.{nameof(Omt)}.{nameof(Express)}.{nameof(UI)}.{nameof(Media)}.MusicNotifications");
                _notificationManager.AddNotification(notification);
            }
        }

        private void SendMusicPostProcessing(MediaOperationResponse transferResponse) {
            // Storage-limit and generic failures show the failure dialog and deselect only what
            // succeeded, so the failed items stay selected for a retry. Full success clears the
            // whole selection, and any other state changes nothing.
            switch (transferResponse.ResponseState) {
                case TransferResponseState.StorageLimitFailure:
                case TransferResponseState.GenericFailure: {
                        // show "some failed to send" dialog for device full, or op failed
                        var transferFailureViewModel = _transferFailureDialogFactory(transferResponse.ResponseState, transferResponse.FailedMedia);
                        _navService.ShowModal(transferFailureViewModel, false, ModalType.Generic);

                        // deselect items in this category if they were successfully sent / or if the device is full
                        DeselectTransferredMedia(transferResponse.SuccessfulMedia);
                        break;
                    }
                case TransferResponseState.Successful:
                    SetAllMediaSelection(selectAll: false);
                    break;
            }
        }

        /// <summary>
        /// unselect successful items in the music collection
        /// </summary>
        private void DeselectTransferredMedia(MediaIndex mediaIndex) {
            // Only the filtered list is searched, so items hidden by the search stay selected, and
            // device categories are not handled at all. Nested categories are walked by title; for
            // artists the path is artist title, then album title, then the track itself.
            switch (SelectedCategory) {
                case MediaCategory.LocalPlaylists:
                    foreach (var playlist in mediaIndex.Playlists) {
                        // deselect all matching items
                        var playlistLibrary = _filteredMusicCollection.Cast<PlaylistViewModel>().FirstOrDefault(x => x.Playlist == playlist);
                        if (playlistLibrary is not null) {
                            playlistLibrary.IsSelected = false;
                        }
                    }
                    break;
                case MediaCategory.LocalArtists:
                    foreach (var track in mediaIndex.Tracks) {
                        TrackViewModel trackLibrary = _filteredMusicCollection.FirstOrDefault(x => x.Title == track.Artist)?.Items.FirstOrDefault(x => x.Title == track.Album)?.Items.Cast<TrackViewModel>().FirstOrDefault(x => x.Track == track);
                        if (trackLibrary is not null) {
                            trackLibrary.IsSelected = false;
                        }
                    }
                    break;
                case MediaCategory.LocalAlbums:
                    foreach (var track in mediaIndex.Tracks) {
                        TrackViewModel trackLibrary = _filteredMusicCollection.FirstOrDefault(x => x.Title == track.Album)?.Items.Cast<TrackViewModel>().FirstOrDefault(x => x.Track == track);
                        if (trackLibrary is not null) {
                            trackLibrary.IsSelected = false;
                        }
                    }
                    break;
                case MediaCategory.LocalSongs:
                    foreach (var track in mediaIndex.Tracks) {
                        var trackLibrary = _filteredMusicCollection.Cast<TrackViewModel>().FirstOrDefault(x => x.Track == track);
                        if (trackLibrary is not null) {
                            trackLibrary.IsSelected = false;
                        }
                    }
                    break;
                case MediaCategory.LocalGenres:
                    foreach (var track in mediaIndex.Tracks) {
                        var trackLibrary = _filteredMusicCollection.FirstOrDefault(x => x.Title == track.Genre)?.Items.FirstOrDefault(x => x.Title == track.Album)?.Items.Cast<TrackViewModel>().FirstOrDefault(x => x.Track == track);
                        if (trackLibrary is not null) {
                            trackLibrary.IsSelected = false;
                        }
                    }
                    break;
                case MediaCategory.LocalPodcasts:
                    foreach (var podcast in mediaIndex.Podcasts) {
                        // Podcasts are found through the entry whose Title equals the episode's
                        // Artist, then by the episode itself.
                        var podcastLibrary = _filteredMusicCollection.FirstOrDefault(x => x.Title == podcast.Artist)?.Items.Cast<TrackViewModel>().FirstOrDefault(x => x.Track == podcast);
                        if (podcastLibrary is not null) {
                            podcastLibrary.IsSelected = false;
                        }
                    }
                    break;
                case MediaCategory.LocalAudiobooks:
                    foreach (var audioBook in mediaIndex.AudioBooks) {
                        var audiobookLibrary = _filteredMusicCollection.FirstOrDefault(it => it.Title == audioBook.Title)?.Items.Cast<TrackViewModel>().FirstOrDefault(x => x.Track == audioBook);
                        if (audiobookLibrary is not null) {
                            audiobookLibrary.IsSelected = false;
                        }
                    }
                    break;
            }
        }

        private void SetAllMediaSelection(bool selectAll) {
            // Update all filtered items
            if (_musicCollection != null) {
                // Only filtered items change, so items hidden by the search keep their selection.
                // Each handler is detached during the change so that there is one recompute at the
                // end instead of one per item.
                foreach (var music in _filteredMusicCollection) {
                    music.PropertyChanged -= MusicItemPropertyChanged;
                    music.SetIsSelected(selectAll, true, true);
                    music.PropertyChanged += MusicItemPropertyChanged;
                }
                // One recompute after all changes refreshes the tri-state, the totals and the
                // flags.
                MusicItemPropertyChanged(null, new PropertyChangedEventArgs(nameof(AreAllFilteredItemsSelected)));
            }
        }

        /// <summary>
        /// Returns a collection of the currently selected media in the library that does not exist on the device.
        /// </summary>
        private MediaIndex GetSelectedMedia() {
            var selectedAudiobooks = new HashSet<AudioBook>();
            var selectedPodcasts = new HashSet<Podcast>();
            var selectedTracks = new HashSet<Track>();
            var selectedPlaylists = new HashSet<Playlist>();

            // Partly selected items (IsSelected null) count as selected, and items already on the
            // device are skipped. HashSets make a track reached through two parents count once;
            // for example, playlists P1 and P2 that both contain track T add T once.
            var items = _musicCollection.Where(x => !x.ExistsOnDevice && (x.IsSelected ?? true)).ToList();

            switch (SelectedCategory) {
                case MediaCategory.LocalPlaylists:
                    foreach (var i in items.OfType<PlaylistViewModel>()) {
                        selectedPlaylists.Add(i.Playlist);

                        // On the computer side a playlist also brings its tracks that are not on
                        // the device and not DRM protected, so the send includes the songs the
                        // playlist refers to.
                        foreach (var j in i.Playlist.Tracks.Where(i => !i.ExistsOnDevice && !i.IsDrmProtected)) {
                            selectedTracks.Add(j);
                        }
                    }
                    break;

                case MediaCategory.DevicePlaylists:
                    foreach (var i in items.OfType<PlaylistViewModel>()) {
                        // For removal only the playlists themselves are collected, not their
                        // tracks.
                        selectedPlaylists.Add(i.Playlist);
                    }
                    break;

                case MediaCategory.LocalArtists:
                case MediaCategory.DeviceArtists:
                    foreach (var artist in items.OfType<ArtistViewModel>()) {
                        foreach (Track track in GetSelectedTracksFromAlbums(artist.Items.OfType<AlbumViewModel>())) {
                            selectedTracks.Add(track);
                        }
                    }
                    break;

                case MediaCategory.LocalAlbums:
                case MediaCategory.DeviceAlbums:
                    selectedTracks = new HashSet<Track>(GetSelectedTracksFromAlbums(items.OfType<AlbumViewModel>()));
                    break;

                case MediaCategory.LocalSongs:
                case MediaCategory.DeviceSongs:
                    selectedTracks = new HashSet<Track>(items.OfType<TrackViewModel>().Select(x => x.Track));
                    break;

                case MediaCategory.LocalGenres:
                case MediaCategory.DeviceGenres:
                    foreach (var genre in items.OfType<GenreViewModel>()) {
                        foreach (Track track in GetSelectedTracksFromAlbums(genre.Items.OfType<AlbumViewModel>())) {
                            selectedTracks.Add(track);
                        }
                    }
                    break;

                case MediaCategory.LocalPodcasts:
                case MediaCategory.DevicePodcasts:
                    foreach (var podcast in items.OfType<PodcastViewModel>()) {
                        // Every episode whose IsSelected is not false is included, so partly
                        // selected episodes count too.
                        foreach (var track in podcast.Items.Where(i => i.IsSelected != false).OfType<TrackViewModel>()) {
                            selectedPodcasts.Add(track.Track as Podcast);
                        }
                    }
                    break;

                case MediaCategory.LocalAudiobooks:
                case MediaCategory.DeviceAudiobooks:
                    foreach (var audiobook in items.OfType<AudiobookViewModel>()) {
                        foreach (var track in audiobook.Items.Where(i => i.IsSelected != false).OfType<TrackViewModel>()) {
                            selectedAudiobooks.Add(track.Track as AudioBook);
                        }
                    }
                    break;

                default:
                    // Any category outside the fourteen throws rather than returning an empty
                    // selection.
                    throw new ArgumentOutOfRangeException();
            }

            return new MediaIndex(selectedAudiobooks, selectedPodcasts, selectedTracks, selectedPlaylists);
        }

        /// <summary>
        /// An album qualifies when it is selected or partly selected, but each of its tracks must
        /// be explicitly selected, meaning true and not null.
        /// </summary>
        private static List<Track> GetSelectedTracksFromAlbums(IEnumerable<AlbumViewModel> albums) =>
            // Filter all non-existant, selected albums, then filter tracks from those albums
            // that aren't already on the device and that aren't DRM protected
            albums
                .Where(i => !i.ExistsOnDevice && (i.IsSelected ?? true))
                .SelectMany(i => i.Items)
                .Where(i => !i.ExistsOnDevice && (i.IsSelected ?? false) && !i.IsDrmProtected)
                .OfType<TrackViewModel>()
                .Select(i => i.Track)
                .ToList();

        private async Task<bool> CheckIfCommunicationReadyAsync() {
            IsDeviceConnected = await _device.IsCommunicationReadyAsync(_deviceService);

            if (!IsDeviceConnected) {
                // The dialog's result decides whether the caller continues.
                return _navService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic);
            }

            return true;
        }

        private void OnDeviceChangedMessage(DeviceChangedMessage message) {
            // Reacts only to the removal of this view model's own unit; other devices and
            // additions are ignored.
            if (message.Removed.Any(x => x.UnitID == _device.UnitId)) {
                IsDeviceConnected = false;
                if (!IsLocalCategorySelected) {
                    SetAllMediaSelection(false);
                    // When the device side was showing, selections are cleared first and the view
                    // moves to the computer playlists, because device data is about to be
                    // discarded.
                    SelectedCategory = MediaCategory.LocalPlaylists;
                }
                _deviceMediaIndex = null;

                // True re-runs the full initialization, reloading both sides. False clears the
                // selection and leaves the page.
                var result = _navService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic);
                if (!result) {
                    SetAllMediaSelection(false);
                    _navService.GoBack();
                }
                else {
                    LoadingTask = new TaskAdapter(InitializePageAsync(), UiConstants.MiniumExecutionTimeShort);
                }
            }
        }

        /// <summary>
        /// Returns true when nothing is selected, or when the user chooses to leave, in which case
        /// the filtered selection is cleared. Returns false when the user stays, and the selection
        /// is left untouched.
        /// </summary>
        public bool DiscardSelections() {
            if (AreItemsSelected) {
                MessageViewModel discardDialog = IsLocalCategorySelected
                    ? MessageViewModel.CreateMultiOptionMessage(Properties.Resources.LeaveWithoutSending, Properties.Resources.HaveNotSentSelections, Properties.Resources.Leave, Properties.Resources.Stay)
                    : MessageViewModel.CreateMultiOptionMessage(Properties.Resources.LeaveWithoutRemoving, Properties.Resources.HaveNotRemovedSelections, Properties.Resources.Leave, Properties.Resources.Stay);

                if (!_navService.ShowModal(discardDialog, true, ModalType.Generic)) {
                    return false;
                }

                SetAllMediaSelection(false);
            }

            return true;
        }
    }
}
