/*
 * Drives a device's map management page. It reads capacity and free space for internal and SD
 * storage, fetches the available maps from the server, and builds one item view model per map.
 * Items are filtered by category and tab. Per-file byte projections are cached for each action and
 * install option and combined into a composite. Swapping a single item's share of that composite
 * predicts usage per location, which is compared with free space to set item oversize flags, the
 * hover delta and the banners. Each navigation page change reloads everything, and applying
 * changes checks computer download space and the device connection before opening the confirmation
 * page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.OptionalMaps.MapActions;
using Dorleren.Omt.Express.UI.OptionalMaps.Installation;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Help;
using Dorleren.Omt.Express.UI.Notification;
using Operations.Map;
using DeviceManagement;
using GalaSoft.MvvmLight;
using Microsoft.Extensions.Logging;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Subscription;
using Networking;
using Networking.Geolocation;
using Networking.Omt;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.UnitService;
using Networking.Omt.Dto.UniversalMaps;
using Autofac.Features.OwnedInstances;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
   /// <summary>
   /// Each item view model is created with a reference back to this instance, so items can ask it
   /// for space checks and product-group updates while this class owns the shared storage totals.
   /// </summary>
   public class MyMapsViewModel : ViewModelBase, IDeviceSpaceManager, INavigateAware, INotificationConsumer, IDisposable
   {
      /// <summary>
      /// Group key for every banner this page adds or clears; NotificationFilters uses the same key
      /// so only this page's banners are shown here.
      /// </summary>
      private const string MyMapsNotifications = "Dorleren.Omt.Express.UI.OptionalMaps.MyMaps.Notifications";
      private readonly IClientDevice m_device;
      private readonly INavigationService m_navService;
      private readonly IDeviceService m_deviceService;
      private readonly Dorleren.Omt.Service.Device.IDeviceService m_omtDeviceService;
      private readonly INotificationManager m_notificationManager;
      private readonly IGeolocationRequests m_geolocationRequests;
      private readonly MapItemViewModel.Factory m_mapItemVMFactory;
      /// <summary>
      /// Uses Autofac's Owned wrapper around the confirmation view model; ApplyChanges hands the
      /// result straight to navigation.
      /// </summary>
      private readonly Func<IEnumerable<MapItemViewModel>, Owned<ApplyChangesConfirmationViewModel>> m_applyChangesFactory;
      private readonly Dorleren.Omt.Service.Subscription.ISubService m_subService;
      private readonly ILinkProcess m_linkProcess;
      private readonly IUniversalMaps m_universalMaps;
      private readonly IDevice _dmDevice;
      private readonly IDeviceManager _deviceManager;
      private readonly UniversalMapUpdateOperation.Factory _mapUpdateOperationFactory;
      private readonly ILoggerFactory _loggerFactory;
      private readonly ILogger<MyMapsViewModel> _logger;
      private readonly ComputerMapItemViewModel.Factory _computerMapItemViewModelFactory;
      /// <summary>
      /// Cache of per-file byte projections keyed by action and install option. This class never
      /// clears it, so UniversalMapProjection runs once per combination for the life of the
      /// instance.
      /// </summary>
      private readonly Dictionary<(MapAction, MapInstallOption), Dictionary<FileKey, long>> _projections = new Dictionary<(MapAction, MapInstallOption), Dictionary<FileKey, long>>();

      private MapTypeListItem m_selectedMapCategory;
      private TaskAdapter m_loadingTask;
      private bool m_isMainGridVisible;

      private bool m_isInstallRemovableStorageVisible;

      private bool _hasErrors;
      private bool _deviceRemoved;

      private bool _networkError;
      private MapTab[] _tabs;
      
      private List<MapItemViewModel> m_mapItems = new List<MapItemViewModel>();

      /// <summary>
      /// The two locations that every per-location dictionary and projection sum covers; the
      /// zero-seeded dictionaries below use the same two keys.
      /// </summary>
      private static readonly HashSet<StorageLocation> _storageLocations = new HashSet<StorageLocation>
      {
         StorageLocation.Internal,
         StorageLocation.Sd,
      };

      /// <summary>
      /// Total bytes per location, refreshed in Load; a location that does not exist on the device
      /// stays at 0.
      /// </summary>
      private Dictionary<StorageLocation, long> _capacity = new Dictionary<StorageLocation, long>
      {
         { StorageLocation.Internal, 0 },
         { StorageLocation.Sd, 0 },
      };

      /// <summary>
      /// Bytes currently free per location, refreshed in Load; all oversize checks compare
      /// projected usage against these values.
      /// </summary>
      private Dictionary<StorageLocation, long> _freeSpace = new Dictionary<StorageLocation, long>
      {
         { StorageLocation.Internal, 0 },
         { StorageLocation.Sd, 0 },
      };

      /// <summary>
      /// Space used by anything other than known map files, derived in Load as capacity minus free
      /// space minus existing map sizes.
      /// </summary>
      private Dictionary<StorageLocation, long> _nonMapDataSize = new Dictionary<StorageLocation, long>
      {
         { StorageLocation.Internal, 0 },
         { StorageLocation.Sd, 0 },
      };

      /// <summary>
      /// Bytes already taken on each location by files listed for removal on installed maps, summed
      /// in GetInitialMapSizesAsync.
      /// </summary>
      private Dictionary<StorageLocation, long> _existingMapSizes = new Dictionary<StorageLocation, long>
      {
         { StorageLocation.Internal, 0 },
         { StorageLocation.Sd, 0 },
      };

      /// <summary>
      /// Projected bytes per location for all items' current actions: the sum over files in that
      /// location of each file's largest contributed size.
      /// </summary>
      private Dictionary<StorageLocation, long> _existingMapSizesDelta = new Dictionary<StorageLocation, long>
      {
         { StorageLocation.Internal, 0 },
         { StorageLocation.Sd, 0 },
      };

      /// <summary>
      /// Change per location, relative to ExistingMapSizesDelta, that the hovered item's pending
      /// action would cause; zero when nothing is hovered.
      /// </summary>
      private Dictionary<StorageLocation, long> _hoverDelta = new Dictionary<StorageLocation, long>
      {
         {StorageLocation.Internal, 0},
         {StorageLocation.Sd, 0}
      };

      /// <summary>
      /// For each file key, one entry per map item whose current projection touches that file.
      /// Summing takes the list's maximum, so a shared file counts once at its largest size.
      /// Example: items with 100 and 150 bytes for the same Internal file give [100, 150], which
      /// adds 150.
      /// </summary>
      private Dictionary<FileKey, List<long>> _compositeProjection = new Dictionary<FileKey, List<long>>();

      public ObservableCollection<ComputerMapItemViewModel> ComputerMapItemViewModels { get; } = new ObservableCollection<ComputerMapItemViewModel>();

      private List<MapItemViewModel> m_filteredMapItems = new List<MapItemViewModel>();

      public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;
      
      /// <summary>
      /// Initializes a new instance of the <see cref="MyMapsViewModel" /> class.
      /// </summary>
      /// <param name="deviceService">The device service.</param>
      /// <param name="device">The OMT device.</param>
      /// <param name="navService">The navigation service.</param>
      /// <param name="omtDeviceService">The OMT device service.</param>
      /// <param name="notificationManager">The notification manager.</param>
      /// <param name="geolocationRequests">The geo location service.</param>
      /// <param name="subService">The subscription service.</param>
      public MyMapsViewModel(
         IDevice dmDevice,
         IClientDevice device,
         INavigationService navService,
         IDeviceService deviceService,
         Dorleren.Omt.Service.Device.IDeviceService omtDeviceService,
         INotificationManager notificationManager,
         IGeolocationRequests geolocationRequests,
         Dorleren.Omt.Service.Subscription.ISubService subService,
         MapItemViewModel.Factory mapItemVMFactory,
         Func<IEnumerable<MapItemViewModel>, Owned<ApplyChangesConfirmationViewModel>> applyChangesFactory,
         ILinkProcess linkProcess,
         IUniversalMaps universalMaps,
         UniversalMapUpdateOperation.Factory mapUpdateOperationFactory,
         ILoggerFactory loggerFactory,
         ILogger<MyMapsViewModel> logger,
         ComputerMapItemViewModel.Factory computerMapItemViewModelFactory)
      {
         // Only the dependencies checked here are guaranteed non-null; the device handle,
         // factories and loggers below are stored as given.
         m_device = device ?? throw new ArgumentNullException(nameof(device));
         m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
         m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
         m_omtDeviceService = omtDeviceService ?? throw new ArgumentNullException(nameof(omtDeviceService));
         m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
         m_geolocationRequests = geolocationRequests ?? throw new ArgumentNullException(nameof(geolocationRequests));
         m_mapItemVMFactory = mapItemVMFactory ?? throw new ArgumentNullException(nameof(mapItemVMFactory));
         m_applyChangesFactory = applyChangesFactory ?? throw new ArgumentNullException(nameof(applyChangesFactory));
         m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
         m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
         m_universalMaps = universalMaps ?? throw new ArgumentNullException(nameof(universalMaps));
         _dmDevice = dmDevice;
         // The manager is resolved once here and reused for all storage queries; IsSDCardPresent
         // resolves a fresh one instead.
         _deviceManager = deviceService.GetManager(dmDevice);
         _mapUpdateOperationFactory = mapUpdateOperationFactory;
         _loggerFactory = loggerFactory;
         _logger = logger;
         _computerMapItemViewModelFactory = computerMapItemViewModelFactory;
         _baseCampPath = Path.Combine(
            Environment.GetFolderPath(
               Environment.SpecialFolder.CommonApplicationData), "Dorleren", "Maps");
         Tabs = new[] { MapTab.Internal, MapTab.Computer };
         // Lets ComputerMapItemViewModels be modified off the UI thread while it is bound, with
         // WPF locking on the given object.
         BindingOperations.EnableCollectionSynchronization(ComputerMapItemViewModels, new object());
         subService.Subscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
         // Apply is enabled only while ExistsPendingChanges is true;
         // RefreshCompositeProjectionAsync and the HasErrors setter re-raise CanExecute.
         ApplyChangesCommand = new AsyncCommand(ApplyChanges, _ => ExistsPendingChanges);
         SuperBarHelpCommand = new GalaSoft.MvvmLight.Command.RelayCommand(SuperBarHelp);
         GetHelpCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() => m_linkProcess.TryStart(m_device.Device.SupportPageUrl?.ToString()));
         LearnAboutBaseCampCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() => m_linkProcess.TryStart(string.Format(@"https://www.dorleren.com/{0}/shop/downloads/basecamp", CultureInfo.CurrentCulture.Name)));
         BaseCampBrowseCommand = new GalaSoft.MvvmLight.Command.RelayCommand(BaseCampBrowse);
         m_isMainGridVisible = true;
         // Every current-page change starts a new Load. Dispose detaches this handler together
         // with the device-change subscription.
         m_navService.CurrentPageChanged += OnNavigationServicePageChanged;

         ViewMapCoverageCommand = new AsyncCommand<MapInstallOption>(ViewMapCoverage);
         
      }

      /// <summary>
      /// Gets a value indicating whether maps will fit on the device.
      /// </summary>
      /// <returns>True if the maps will fit on the device; otherwise, False.</returns>
      public async Task<bool> EnoughSpaceAvailableForMap(MapItemViewModel vm, MapInstallOption option, MapAction action)
      {
         // The item's current contribution is removed and the candidate option and action put in
         // its place. Example: with 3000 bytes free internally, a projection of 2800 returns true
         // and 3200 returns false.
         var pOld = await GetProjectionAsync(vm.Map, vm.InstallOption, vm.MapAction);
         var pAdd = await GetProjectionAsync(vm.Map, option, action);
         var newProjection = Project(pOld, pAdd);

         // Every location must fit; a location that is absent has 0 free, so any projected bytes
         // there fail the check.
         return newProjection.Keys.All(i => newProjection[i] <= FreeSpace[i]);
      }

      /// <summary>
      /// Occurs when reject to navigate away from this view model.
      /// </summary>
      /// <param name="direction">Navigation direction.</param>
      /// <param name="args">Event data for the navigation.</param>
      /// <returns>If returns <c>true</c> then should confirm with user before navigating.</returns>
      public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
      {
         // Leaving is allowed for forward navigation or after the device was removed; otherwise
         // CanNavigateBack decides and may prompt the user.
         return direction == NavigationDirection.Forward || _deviceRemoved || CanNavigateBack();
      }

      /// <summary>
      /// Performs necessary actions before releasing all resources used by the navigable object.
      /// </summary>
      public void Dispose()
      {
         // Undoes both subscriptions made in the constructor so a disposed instance stops
         // reloading and reacting to device changes.
         m_subService.Unsubscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
         m_navService.CurrentPageChanged -= OnNavigationServicePageChanged;
      }

      /// <summary>
      /// Refreshes the storage requirements projection.
      /// </summary>
      public async Task RefreshCompositeProjectionAsync()
      {
         // Rebuilt from scratch on every call, so it always reflects each item's current install
         // option and action.
         _compositeProjection.Clear();
         foreach (var i in m_mapItems)
         {
            var p = await GetProjectionAsync(i.Map, i.InstallOption, i.MapAction);
            foreach (var pp in p)
            {
               if (!_compositeProjection.ContainsKey(pp.Key))
               {
                  _compositeProjection[pp.Key] = new List<long>();
               }
               _compositeProjection[pp.Key].Add(pp.Value);
            }
         }

         // Example: Internal files with lists [100, 150] and [40] give 190; the location total
         // uses the maximum of each list.
         ExistingMapSizesDelta = _storageLocations.ToDictionary(
            i => i,
            i => _compositeProjection.Where(o => o.Key.StorageLocation == i).Sum(o => o.Value.Max()));
         
         // Not awaited because the method is async void, so HoverDelta may be assigned after this
         // method has moved on.
         UpdateHoverDelta();
         
         foreach (var vm in m_mapItems)
         {
            // Compares the item's current action (pOld) with what toggling its checkbox
            // (CheckMapAction) would do, giving per location whether that click would exceed free
            // space.
            var pOld = await GetProjectionAsync(vm.Map, vm.InstallOption, vm.MapAction);
            var pAdd = await GetProjectionAsync(vm.Map, vm.InstallOption, vm.CheckMapAction);

            vm.WillSelectionCauseOversize = Project(pOld, pAdd)
               .ToDictionary(
                  i => i.Key,
                  i => i.Value > FreeSpace[i.Key]);

            // The update projection, and so WillUpdateCauseOversize, is refreshed only for items
            // that offer an update.
            if (vm.IsUpdateAvailable)
            {
               var pUpdate = await GetProjectionAsync(vm.Map, vm.InstallOption, vm.UpdateMapAction);
               vm.WillUpdateCauseOversize = Project(pOld, pUpdate)
                  .ToDictionary(
                     i => i.Key,
                     i => i.Value > FreeSpace[i.Key]);
            }
         }

         // Banner priority: a location already over its free space shows the error banner.
         // Otherwise, on the SD tab, any item whose selection or update would overflow internal
         // storage shows the warning. Otherwise both are cleared.
         if (ExistingMapSizesDelta.Keys.Any(i => ExistingMapSizesDelta[i] > FreeSpace[i]))
         {
            ShowNotEnoughSpaceBanner();
         }
         else if (SelectedTab == MapTab.Sd && m_mapItems.Any(i =>
                     i.WillSelectionCauseOversize[StorageLocation.Internal] ||
                     i.WillUpdateCauseOversize[StorageLocation.Internal]))
         {
            ShowNotEnoughInternalSpaceBanner();
         }
         else
         {
            ClearBanners();
         }

         // Counts checked items in the filtered list only, so the category badge follows the
         // current tab's filtering.
         if (SelectedMapCategory != null)
         {
            SelectedMapCategory.SelectedCount = FilteredMapItems.Count(i => i.IsChecked);
            RaisePropertyChanged(nameof(ExistsPendingChanges));
         }

         // Raised after the banners because showing or clearing them changes HasErrors, which
         // ExistsPendingChanges reads.
         ApplyChangesCommand.RaiseCanExecuteChanged();
      }
      
      /// <summary>
      /// Expects at most one hovered item; SingleOrDefault throws if more than one matches.
      /// </summary>
      public async void UpdateHoverDelta()
      {
         var vm = m_mapItems.SingleOrDefault(i => i.IsPrimaryHovered || i.IsUpdateHovered);
         if (vm != null)
         {
            var pOld = await GetProjectionAsync(vm.Map, vm.InstallOption, vm.MapAction);
            // Hovering the main control previews the checkbox action, and hovering the update
            // control previews the update action.
            var action = vm.IsPrimaryHovered ? vm.CheckMapAction : vm.UpdateMapAction;
            var pAdd = await GetProjectionAsync(vm.Map, vm.InstallOption, action);
            // Reported relative to the current projection. Example: projected Internal 900 against
            // an ExistingMapSizesDelta of 700 gives +200.
            HoverDelta = Project(pOld, pAdd).ToDictionary(
               i => i.Key,
               i => i.Value - ExistingMapSizesDelta[i.Key]);
         }
         else
         {
            HoverDelta = _storageLocations.ToDictionary(i => i, i => 0L);
         }
      }
      
      /// <summary>
      /// Updates the product groups update.
      /// </summary>
      /// <param name="productGroupCode">The product group code.</param>
      /// <param name="mapAction">The map action.</param>
      public void UpdateProductGroupUpdates(string productGroupCode, MapAction mapAction)
      {
         // Applies the same update action to every item with an available update in the product
         // group; items without a release are skipped.
         foreach (var i in m_mapItems)
         {
            if (i.IsUpdateAvailable && i.Map.Release != null && i.Map.Release.ProductGroupCode == productGroupCode)
            {
               i.UpdateMapActionChanged(mapAction);
            }
         }
      }
      
      private async Task Load()
      {
         foreach (var location in _storageLocations)
         {
            // Reset first so that a location missing on this load does not keep values from an
            // earlier load.
            _capacity[location] = 0;
            _freeSpace[location] = 0;
            if (await _deviceManager.StorageLocationExistsAsync(location))
            {
               _capacity[location] = (long)await _deviceManager.GetCapacityAsync(location);
               _freeSpace[location] = (long)await _deviceManager.GetFreeSpaceAsync(location);
            }
         }
         RaisePropertyChanged(nameof(Capacity));
         RaisePropertyChanged(nameof(FreeSpace));

         var mapCategories = new HashSet<string>();
         // Filling Computer Map Views
         var response = await GetMapUpdateOptions();
         // A null response means GetMapUpdateOptions already showed the error and returned to the
         // dashboard, so nothing else is loaded.
         if (response == null) return;
         // Cleared before repopulating because Load runs again on every page change.
         ComputerMapItemViewModels.Clear();
         foreach (var i in response.BundledMaps)
         {
            ComputerMapItemViewModels.Add(_computerMapItemViewModelFactory(m_device.UnitId, i));
         }

         // A map counts as SD-capable when any file of any install option has a non-blank external
         // file name; a null option list is treated as empty.
         var isAnySdMap = response.Maps.SelectMany(i => i.InstallOptions ?? Array.Empty<MapInstallOption>())
            .SelectMany(i => i.Files).Any(i => !string.IsNullOrWhiteSpace(i.ExternalFileName));
         // The SD tab appears only when the device supports a card and at least one map offers SD
         // files. The Computer tab is shown then, or when bundled maps exist.
         if (IsSDCardSupported() && isAnySdMap)
         {
            Tabs = new[] { MapTab.Internal, MapTab.Sd, MapTab.Computer };
         }
         else if (ComputerMapItemViewModels.Count > 0)
         {
            Tabs = new[] { MapTab.Internal, MapTab.Computer };
         }
         else
         {
            Tabs = new [] { MapTab.Internal };
         }

         RaisePropertyChanged(nameof(ShowSdTab));
         RaisePropertyChanged(nameof(ShowComputerTab));
         // The setter runs TabSelected only when the value actually changes.
         SelectedTab = MapTab.Internal;
         
         var countryCode = await m_geolocationRequests.GetGeolocationAsync();
         var mapItems = new List<MapItemViewModel>();
         foreach (var map in response.Maps)
         {
            mapCategories.Add(map.MapType);
            var location = await map.GetInstalledLocation(_deviceManager);
            var mapRestricted = false;
            // A map is restricted only for country restrictions whose country matches the
            // geolocation result, compared without regard to case.
            if (map.Restriction?.RestrictionType == RestrictionType.Country)
            {
               mapRestricted = countryCode.Equals(map.Restriction?.Country, StringComparison.OrdinalIgnoreCase);
            }
            mapItems.Add(m_mapItemVMFactory(this, map, location, mapRestricted));
         }

         // The list is replaced as a whole after it has been built, so other methods never see a
         // partly filled list.
         m_mapItems = mapItems;
         // The HashSet removes duplicate map types, and the list is sorted by name before the
         // first category is selected, which triggers filtering.
         MapCategories = mapCategories.OrderBy(i => i).Select(i => new MapTypeListItem(i)).ToList();
         SelectedMapCategory = MapCategories.FirstOrDefault();
         RaisePropertyChanged(nameof(ExistsPendingChanges));
         RaisePropertyChanged(nameof(MapCategories));
         foreach (var typeListItem in MapCategories)
         {
            typeListItem.SelectedCount = m_mapItems.Count(i => i.IsChecked && i.MapType == typeListItem.MapType);
         }

         // Must run after m_mapItems is set, since it sums removable files only for installed
         // items.
         ExistingMapSizes = await GetInitialMapSizesAsync(_deviceManager);
         // Example: capacity 8000, free 3000 and existing maps 4000 leave 1000 bytes of non-map
         // data.
         NonMapDataSize = Capacity.ToDictionary(i => i.Key, i => i.Value - FreeSpace[i.Key] - ExistingMapSizes[i.Key]);
         await RefreshCompositeProjectionAsync();
      }
      
      /// <summary>
      /// Keeps the selected category's items; on the SD tab only those whose current install option
      /// has at least one external (SD) file remain.
      /// </summary>
      private void FilterMapsForSelectedCategory()
      {
         var unselectedListItems = m_mapItems.Where(x => x.MapType == SelectedMapCategory.MapType).ToList();
         FilteredMapItems = SelectedTab == MapTab.Sd
            ? unselectedListItems.Where(x => x.InstallOption.Files.Any(y => !string.IsNullOrEmpty(y.ExternalFileName)))
               .ToList()
            : unselectedListItems;
      }

      /// <summary>
      /// Async void, so callers do not wait for it. The semaphore lets only one tab switch run at a
      /// time, and the Computer tab needs none of this work.
      /// </summary>
      private async void TabSelected()
      {
         if (SelectedTab == MapTab.Computer) return;
         try
         {
            await m_tabSemaphore.WaitAsync();
            // With no card inserted, the main grid is swapped for the removable-storage panel and
            // the items are left unchanged; the finally block still releases the semaphore.
            if (SelectedTab == MapTab.Sd && !await IsSDCardPresent())
            {
               IsMainGridVisible = false;
               IsInstallRemovableStorageVisible = true;
               return;
            }
            
            IsMainGridVisible = true;
            IsInstallRemovableStorageVisible = false;
            foreach (var vm in m_mapItems)
            {
               // Computer has already returned above, so only Internal and Sd reach this switch.
               vm.CurrentTab = SelectedTab switch
               {
                  MapTab.Internal => StorageLocation.Internal,
                  MapTab.Sd => StorageLocation.Sd,
                  _ => throw new ArgumentOutOfRangeException(nameof(SelectedTab))
               };
            }
            FilterMapsForSelectedCategory();
            await RefreshCompositeProjectionAsync();
            if (MapCategories != null)
            {
               foreach (var typeListItem in MapCategories)
               {
                  typeListItem.SelectedCount = m_mapItems.Count(i => i.IsChecked && i.MapType == typeListItem.MapType);
               }
            }
         }
         finally
         {
            m_tabSemaphore.Release();
         }
      }

      /// <summary>
      /// Gets the map update options from the server.
      /// </summary>
      /// <returns>The update options.</returns>
      private async Task<GetUpdatesResponse> GetMapUpdateOptions()
      {
         GetUpdatesRequest request;

         // Any failure, building the request or calling the server, is handled the same way: it is
         // logged, an error modal is shown, and the page returns to the dashboard.
         try
         {
            request = new GetUpdatesRequest(
               m_device.Device.DeviceXml,
               new UpdateOptions(MapGroupingMode.Product, MapExtractionOption.Files));

            return await m_universalMaps.GetUpdatesAsync(request);
         }
         catch (Exception ex)
         {
            _logger.LogError(@"Failed to get universal map updates response", ex);
            var message = MessageViewModel.CreateSingleOptionMessage(Resources.ServerErrorTitle,
               Resources.ServerErrorBody, Resources.OkButton);

            m_navService.ShowModal(message);
            // Set so that CanNavigateBack lets the user leave without the pending-changes prompt.
            _networkError = true;
            m_navService.GoBackToDashboard();
         }
         // Reached only after a failure; Load treats null as a signal to stop.
         return null;
      }
      
      /// <summary>
      /// Launches the super bar
      /// </summary>
      private void SuperBarHelp()
      {
         m_navService.ShowModal<ManageMapSpaceViewModel>();
      }

      /// <summary>
      /// Save the changes made to Map
      /// </summary>
      private async Task ApplyChanges(CancellationToken token)
      {
         // One request is built per item, including items whose action is None.
         var updateOperation = _mapUpdateOperationFactory(m_mapItems.Select(i => new UniversalMapRequest(i.Map, i.InstallOption, i.MapAction)).ToArray());
         var requirements = await updateOperation.GetMapSpaceRequirements();
         if (!requirements.SpaceForDownload)
         {
            // Bytes the computer is short for downloads. Example: 5000 needed, 2000 free and 1000
            // freeable give 2000, formatted with binary multipliers.
            var freeSpaceNeeded = requirements.DownloadBytesNeeded - requirements.DownloadBytesFree - requirements.DownloadBytesFreeable;
            var downloadFreeSpace = UnitConverter.ParseDisplaySize(freeSpaceNeeded, 1, UnitConverter.Multiplier.Binary);
            var noSpaceMessage = MessageViewModel.CreateSingleOptionMessage(Resources.InterrogatorNotEnoughSpaceOnComputerHeader,
               string.Format(Resources.MapsNotEnoughSpaceOnComputerBody, downloadFreeSpace), Resources.OkButton);
            m_navService.ShowModal(noSpaceMessage);
            return;
         }

         // Stops here if the device is not ready and the not-connected modal does not return true.
         if (!await CheckIfCommunicationReady()) return;
         m_navService.Navigate(m_applyChangesFactory(m_mapItems), null);
      }
      

      /// <summary>
      /// Displays the banner for not enough space.
      /// </summary>
      private void ShowNotEnoughSpaceBanner()
      {
         // Existing banners in this group are cleared first, so only one space banner is shown at
         // a time.
         m_notificationManager.ClearNotifications(MyMapsNotifications);
         var link = new NotificationLink(Resources.LearnMore, () =>
         {
            m_navService.ShowModal<ManageMapSpaceViewModel>();
         });
         
         var banner = NotificationBanner.CreatePersistentNotification(
               NotificationType.WorkStatus,
               NotificationDisplayType.Error,
               Resources.NotEnoughSpaceAvailable,
               MyMapsNotifications,
               link);

         m_notificationManager.AddNotification(banner);
         // HasErrors makes ExistsPendingChanges false, which disables Apply until the space
         // problem is resolved.
         HasErrors = true;
      }
      
      /// <summary>
      /// Warning variant, shown on the SD tab when a pending selection or update would overflow
      /// internal storage.
      /// </summary>
      private void ShowNotEnoughInternalSpaceBanner()
      {
         m_notificationManager.ClearNotifications(MyMapsNotifications);
         var link = new NotificationLink(Resources.LearnMore, () =>
         {
            m_navService.ShowModal(MessageViewModel.CreateSingleOptionMessage(Resources.DeviceStorageSpaceRequiredTitle, Resources.DeviceStorageSpaceRequiredBody,
               Resources.CloseButtonText));
         });
         
         var banner = NotificationBanner.CreatePersistentNotification(
               NotificationType.WorkStatus,
               NotificationDisplayType.Warning,
               Resources.UniversalMapSdStorageBanner,
               MyMapsNotifications,
               link);

         m_notificationManager.AddNotification(banner);
         HasErrors = true;
      }

      /// <summary>
      /// Clears notification banners.
      /// </summary>
      private void ClearBanners()
      {
         m_notificationManager.ClearNotifications(MyMapsNotifications);
         HasErrors = false;
      }

      /// <summary>
      /// Checks run in order: after a server error leaving is allowed, during a load it is blocked,
      /// and with no pending actions or a disconnected device it is allowed. Otherwise the user
      /// must confirm that changes will be lost.
      /// </summary>
      private bool CanNavigateBack()
      {
         if (_networkError)
         {
            return true;
         }
         if (LoadingTask.IsExecuting) return false;
         // The comparison with true treats a null list the same as a list with no pending actions.
         if (m_mapItems?.Any(x => x.MapAction != MapAction.None) != true) return true;
         if (!m_device.IsConnected()) return true;
         var message = MessageViewModel.CreateMultiOptionMessage(
            Resources.ExitWithoutApplying,
            Resources.AnyChangesWillBeLost,
            Resources.Exit,
            Resources.Cancel);
         return m_navService.ShowModal(message);
      }

      private async Task<bool> CheckIfCommunicationReady()
      {
         // Returns true if the device answers; otherwise the result of the not-connected modal
         // decides.
         return await m_device.IsCommunicationReadyAsync(m_omtDeviceService) ||
                m_navService.ShowModal<NotConnectedViewModel>();
      }
      
      private void OnDeviceChangedMessage(DeviceChangedMessage message)
      {
         // Only worry about this event when current page is this view
         if (m_navService.CurrentPage != this)
         {
            return;
         }

         // Only removal of the device shown on this page matters. The flag lets OnNavigateAway
         // skip the confirmation during GoBack, and a true modal result reopens this page.
         if (message.Removed.Any(i => i.UnitID == m_device.UnitId))
         {
            _deviceRemoved = true;
            var result = m_navService.ShowModal<NotConnectedViewModel>();
            m_navService.GoBack();
            if (result)
            {
               // Navigate to Universal Map if unit removed is the one being viewed
               m_navService.Navigate<MyMapsViewModel>();
            }
         }
      }

      /// <summary>
      /// Needs both the capability flag and an expansion type other than NotSupported or None.
      /// </summary>
      private bool IsSDCardSupported()
      {
         return m_device != null && m_device.Capabilities.SupportsSdCard &&
                m_device.Device.ExpansionType != ExpansionType.NotSupported &&
                m_device.Device.ExpansionType != ExpansionType.None;
      }

      /// <summary>
      /// Looks the device up again by unit id, and returns false if either the device or its
      /// manager can't be found.
      /// </summary>
      private async Task<bool> IsSDCardPresent()
      {
         var device = DeviceManagementInterop.GetDevice(m_device.UnitId);
         if (device == null) return false;
         var manager = m_deviceService.GetManager(device);
         if (manager == null) return false;
         return await manager.StorageLocationExistsAsync(StorageLocation.Sd);
      }

      /// <summary>
      /// Sums the sizes of distinct removable files of installed items on each location where the
      /// file exists; the SD location is checked for existence once per file.
      /// </summary>
      private async Task<Dictionary<StorageLocation, long>> GetInitialMapSizesAsync(IDeviceManager deviceManager)
      {
         var existingSizes = new Dictionary<StorageLocation, long>
         {
            { StorageLocation.Internal, 0 },
            { StorageLocation.Sd, 0 },
         };
         foreach (var ftr in m_mapItems.Where(i => i.MapState != MapState.NotInstalled)
            .SelectMany(i => i.Map.FilesToRemove ?? Array.Empty<FileToRemove>()).Distinct())
         {
            if (await deviceManager.FileExistsAsync(ftr.FileName, StorageLocation.Internal))
            {
               existingSizes[StorageLocation.Internal] += (long)await deviceManager.GetFileSizeAsync(ftr.FileName, StorageLocation.Internal);
            }

            if (await deviceManager.StorageLocationExistsAsync(StorageLocation.Sd))
            {
               if (await deviceManager.FileExistsAsync(ftr.FileName, StorageLocation.Sd))
               {
                  existingSizes[StorageLocation.Sd] +=
                     (long)await deviceManager.GetFileSizeAsync(ftr.FileName, StorageLocation.Sd);
               }
            }
         }

         return existingSizes;
      }

      /// <summary>
      /// Works on copies of the composite lists, so the shared composite is not changed. pOld's
      /// values are removed and pNew's added, then each location is summed by taking the maximum
      /// per file.
      /// </summary>
      private Dictionary<StorageLocation, long> Project(
         Dictionary<FileKey, long> pOld, Dictionary<FileKey, long> pNew)
      {
         var projection = _compositeProjection.ToDictionary(i => i.Key, i => i.Value.ToList());
         foreach (var i in pOld)
         {
            // List.Remove drops only the first equal value, so another item's identical
            // contribution to the same file remains.
            projection[i.Key].Remove(i.Value);
            if (projection[i.Key].Count == 0)
            {
               projection.Remove(i.Key);
            }
         }

         foreach (var i in pNew)
         {
            if (!projection.ContainsKey(i.Key))
            {
               projection[i.Key] = new List<long>();
            }
            projection[i.Key].Add(i.Value);
         }
         
         return _storageLocations.ToDictionary(
            i => i,
            i => projection.Where(o => o.Key.StorageLocation == i).Sum(o => o.Value.Max()));
      }

      /// <summary>
      /// Takes the md5 and returns the destination path
      /// </summary>
      private static string GetMapDestination(string md5)
      {
         // Builds a path under local application data: a folder named after the running executable
         // without its extension, then a maps folder, then the md5 value.
         var executeableName = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
         var dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
         return Path.Combine(dataFolder, "Dorleren", executeableName, "maps", md5);
      }

      private async Task<Dictionary<FileKey, long>> GetProjectionAsync(UniversalMap map,
         MapInstallOption option, MapAction action)
      {
         // The map is not part of the key; a hit returns the cached dictionary instance itself.
         if (_projections.TryGetValue((action, option), out var p))
         {
            return p;
         }

         var projection = await UniversalMapProjection.CreateAsync(_deviceManager, map, option, action);
         _projections[(action, option)] = projection;
         return projection;
      }

      private void OnNavigationServicePageChanged(object sender, object e)
      {
         // A new TaskAdapter replaces the previous one, and CanNavigateBack checks it through
         // IsExecuting.
         LoadingTask = new TaskAdapter(Load());
      }

      public MapTab[] Tabs
      {
         get => _tabs;
         // ShowSdTab and ShowComputerTab are computed from this array, so Load raises their change
         // notifications by hand after setting it.
         private set => Set(ref _tabs, value);
      }
      
      /// <summary>
      /// Gets the list of map type categories.
      /// </summary>
      public List<MapTypeListItem> MapCategories { get; private set; }

      public List<MapItemViewModel> FilteredMapItems
      {
         get => m_filteredMapItems;
         set => Set(ref m_filteredMapItems, value);
      }

      public MapTab SelectedTab
      {
         get => _selectedTab;
         set
         {
            // Tab switching runs only when the value changes; setting the same tab again does
            // nothing.
            if (Set(ref _selectedTab, value))
            {
               TabSelected();
            }
         }
      }

      private MapTab _selectedTab;

      public MapTypeListItem SelectedMapCategory
      {
         get => m_selectedMapCategory;
         set
         {
            // Refiltering runs only on a real change, so reselecting the same category does
            // nothing.
            if (Set(ref m_selectedMapCategory, value))
            {
               FilterMapsForSelectedCategory();
            }
         }
      }
      
      /// <summary>
      /// False while any space banner is shown, even if items have pending actions.
      /// </summary>
      public bool ExistsPendingChanges =>
         !HasErrors && m_mapItems != null && m_mapItems.Any(i => i.MapAction != MapAction.None);
      
      public bool CanGoBack => true;
      public bool CanGoBackToRoot => true;
      public AsyncCommand ApplyChangesCommand { get; }
      public TaskAdapter LoadingTask
      {
         get => m_loadingTask;
         private set => Set(ref m_loadingTask, value);
      }
      /// <summary>
      /// A new filter array is built on every read, using the same group key as the banners.
      /// </summary>
      public IEnumerable<NotificationFilter> NotificationFilters
         => new[] { NotificationFilter.CreateFilter(MyMapsNotifications) };

      public bool IsMainGridVisible
      {
         get => m_isMainGridVisible;
         set => Set(ref m_isMainGridVisible, value);
      }

      public bool IsInstallRemovableStorageVisible
      {
         get => m_isInstallRemovableStorageVisible;
         set => Set(ref m_isInstallRemovableStorageVisible, value);
      }

      public ICommand GetHelpCommand { get; }
      public ICommand SuperBarHelpCommand { get; }
      public Dictionary<StorageLocation, long> Capacity
      {
         get => _capacity;
         set => Set(ref _capacity, value);
      }

      public Dictionary<StorageLocation, long> FreeSpace
      {
         get => _freeSpace;
         set => Set(ref _freeSpace, value);
      }

      public Dictionary<StorageLocation, long> NonMapDataSize
      {
         get => _nonMapDataSize;
         set => Set(ref _nonMapDataSize, value);
      }

      public Dictionary<StorageLocation, long> ExistingMapSizes
      {
         get => _existingMapSizes;
         set => Set(ref _existingMapSizes, value);
      }

      public Dictionary<StorageLocation, long> ExistingMapSizesDelta
      {
         get => _existingMapSizesDelta;
         set => Set(ref _existingMapSizesDelta, value);
      }

      public Dictionary<StorageLocation, long> HoverDelta
      {
         get => _hoverDelta;
         set => Set(ref _hoverDelta, value);
      }
      
      public bool HasErrors
      {
         get => _hasErrors;
         set
         {
            // Apply's CanExecute depends on HasErrors through ExistsPendingChanges, so it is
            // re-raised only when the value actually changes.
            if (Set(ref _hasErrors, value))
               ApplyChangesCommand.RaiseCanExecuteChanged();
         }
      }

      public ICommand ViewMapCoverageCommand { get; }
      
      public ICommand LearnAboutBaseCampCommand { get; }
      public ICommand BaseCampBrowseCommand { get; }


      /// <summary>
      /// Starts as a maps folder under the common application data folder, set in the constructor,
      /// and is changed only through BaseCampBrowse or the setter.
      /// </summary>
      private string _baseCampPath;
      public string BaseCampPath
      {
         get => _baseCampPath;
         set => Set(ref _baseCampPath, value);
      }

      public bool ShowSdTab => Tabs.Contains(MapTab.Sd);
      public bool ShowComputerTab => Tabs.Contains(MapTab.Computer);

      private async Task ViewMapCoverage(MapInstallOption installOption, CancellationToken _)
      {
         // A null option or a blank preview address opens nothing; otherwise the coverage preview
         // opens in a resizable modal.
         if (string.IsNullOrWhiteSpace(installOption?.PreviewUrl))
         {
            return;
         }

         m_navService.ShowModal(new MapCoverageViewModel(new Uri(installOption.PreviewUrl)),
            true,
            ModalType.Resizable);
      }

      /// <summary>
      /// Initial count of 1, so only one TabSelected body runs at a time.
      /// </summary>
      private readonly SemaphoreSlim m_tabSemaphore = new SemaphoreSlim(1);
      private void BaseCampBrowse()
      {
         var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
         // The path changes only when the dialog returns OK; cancelling keeps the previous value.
         var result = folderBrowserDialog.ShowDialog();
         if (result == System.Windows.Forms.DialogResult.OK)
         {
            BaseCampPath = folderBrowserDialog.SelectedPath;
         }
      }
   }
}
