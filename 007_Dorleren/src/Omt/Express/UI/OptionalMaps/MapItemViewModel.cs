/*
 * Models one map row that can be shown under either the internal or the SD storage tab, and turns
 * the user's clicks into at most one pending MapAction for that map. MapState is derived from
 * where the map was installed when the row was built, plus the current tab, so changing CurrentTab
 * or InstallOption re-raises the computed properties. The primary and update checkboxes both write
 * the same MapAction slot, through CheckMapAction and UpdateMapAction. Each change of MapAction
 * notifies the parent MyMapsViewModel. The parent later collects the results through
 * GetMapUpdateRequest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;
using Operations.Map;
using UI = Dorleren.Omt.Express.UI;
using R = Dorleren.Omt.Express.Properties.Resources;
using Networking.Omt.Dto.UniversalMaps;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    /// <summary>
    /// Represents each map item in the MyMaps and AppMaps list. This ViewModel will hold the available map data regions, along with
    /// storage location checks and the display name.
    /// </summary>
    public class MapItemViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Used for the duplicate-selection dialog and the region picker modal.
        /// </summary>
        private readonly UI.Navigation.INavigationService m_navService;

        private readonly UI.OptionalMaps.MapActions.SelectRegionViewModel.Factory m_selectRegionVMFactory;

        /// <summary>
        /// Builds the confirmation dialog that is shown when the map is selected on the other
        /// storage tab. It receives the tab the user is acting on.
        /// </summary>
        private readonly Func<DeviceManagement.StorageLocation, MapActions.DuplicateMapSelectionViewModel>
            m_duplicateMapSelectionVMFactory;

        /// <summary>
        /// Parent list. It is told about action changes, hover changes and product group updates.
        /// It is also passed to the region picker.
        /// </summary>
        private readonly MyMapsViewModel _myMapsViewModel;
        #endregion

        /// <summary>
        /// When true, the row is locked on every tab except OriginalStorageLocation, and MapState
        /// never reports an update as available.
        /// </summary>
        private bool _restricted;
        /// <summary>
        /// Both locations start at false. PrimaryTooltip indexes the Internal key directly, so any
        /// replacement dictionary must contain that key.
        /// </summary>
        private Dictionary<DeviceManagement.StorageLocation, bool> _willSelectionCauseOversize = new Dictionary<DeviceManagement.StorageLocation, bool>
        {
            [DeviceManagement.StorageLocation.Internal] = false,
            [DeviceManagement.StorageLocation.Sd] = false
        };
        private Dictionary<DeviceManagement.StorageLocation, bool> _willUpdateCauseOversize = new Dictionary<DeviceManagement.StorageLocation, bool>
        {
            [DeviceManagement.StorageLocation.Internal] = false,
            [DeviceManagement.StorageLocation.Sd] = false
        };

        #region Public Properties

        public UniversalMap Map { get; }
        public string DisplayName => InstallOption?.DisplayName ?? Map.DisplayName;

        public DeviceManagement.StorageLocation? OriginalStorageLocation { get; }

        public DeviceManagement.StorageLocation CurrentTab
        {
            // Changing the tab changes MapState, because the "update available" states need the
            // tab to match OriginalStorageLocation. The checked and disabled states depend on the
            // tab as well.
            get => m_currentTab;
            set
            {
                if (Set(ref m_currentTab, value))
                {
                    RaisePropertyChanged(nameof(MapState));
                    RaisePropertyChanged(nameof(IsUpdateAvailable));
                    RaisePropertyChanged(nameof(IsChecked));
                    RaisePropertyChanged(nameof(IsDisabled));
                }
            }
        }

        public MapInstallOption InstallOption
        {
            get => m_installOption;
            set
            {
                if(Set(ref m_installOption, value))
                {
                    RaisePropertyChanged(nameof(MapState));
                    RaisePropertyChanged(nameof(IsUpdateAvailable));
                    RaisePropertyChanged(nameof(DisplayName));
                }
            }
        }
        public bool CanChangeRegion { get; }

        public bool HasPreviewUrl { get; }

        /// <summary>
        /// Checks run in order. First, an installed map that cannot be uninstalled is locked. Next,
        /// an unchecked row is locked if selecting it would overflow either location. Last, a
        /// restricted row is locked away from its original location.
        /// </summary>
        public bool IsDisabled //Logic for when the primary checkbox is disabled, represented by lock icon
        {
            get
            {
                if (!Map.CanUninstall && MapState != MapState.NotInstalled)
                    return true;

                if (WillSelectionCauseOversize.Any(i => i.Value) && !IsChecked)
                    return true;

                if (_restricted)
                    return OriginalStorageLocation != CurrentTab;
                return false;
            }
        }

        public Operations.Map.MapAction MapAction
        {
            get => m_mapAction;
            private set
            {
                // Only a real change raises dependent properties and starts the parent's composite
                // refresh. Setting the same action again does nothing.
                if (Set(ref m_mapAction, value))
                {
                    RaisePropertyChanged(nameof(IsChecked));
                    RaisePropertyChanged(nameof(IsUpdateChecked));
                    _myMapsViewModel.RefreshCompositeProjectionAsync();
                }
            }
        }

        public MapState MapState //Callculates MapState enum for the map
        {
            get
            {
                // An update is reported only for the preferred option, on the tab where the map
                // already lives, and only when the map is neither a reinstall nor restricted. For
                // example, if the original location is Internal and the tab is Internal, the
                // result is UpdateAvailableInternal; switching the tab to Sd gives
                // InstalledInternal.
                var preferred = (!Map.IsReinstall && ((InstallOption?.IsPreferred ?? false) && OriginalStorageLocation == CurrentTab && !_restricted));

                return OriginalStorageLocation switch
                {
                    DeviceManagement.StorageLocation.Internal =>
                        preferred
                            ? MapState.UpdateAvailableInternal
                            : MapState.InstalledInternal,
                    DeviceManagement.StorageLocation.Sd =>
                        preferred
                        ? MapState.UpdateAvailableRemovable
                        : MapState.InstalledRemovable,
                    null => MapState.NotInstalled,
                    _ => throw new ArgumentOutOfRangeException()
                };
            }
        }

        public bool IsChecked //Sets the primary checkbox state based on the other bools
        {
            get => IsCheckedForTab(CurrentTab);
            set
            {
                // The current action is recorded so DuplicateSelectionCheck can restore it if the
                // user declines the dialog.
                m_prevMapAction = MapAction;
                if (DuplicateSelectionCheck() && value)
                {
                    MapAction = m_prevMapAction; //Reset to prev selection
                    m_prevMapAction = MapAction;
                    return;
                }

                // CheckMapAction toggles based on the current checked state. For example, with
                // InstalledInternal on the Internal tab and no action, it returns
                // UninstallInternal, which makes IsCheckedForTab false. Clicking again gives None,
                // which checks the row again.
                MapAction = CheckMapAction;
                RaisePropertyChanged(nameof(IsDisabled));
                RaisePropertyChanged(nameof(IsUpdateChecked));

                m_prevMapAction = MapAction;
            }
        }

        public bool IsUpdateChecked //Sets the secondary checkbox state based on the other bools
        {
            get => MapAction == MapAction.UpdateInternal || MapAction == MapAction.UpdateRemovable;
            set
            {
                // The update checkbox replaces any primary action, because both share MapAction.
                // The parent is only told when the action actually changed and the map has a
                // release whose product group can be named.
                var prevMapAction = MapAction;
                MapAction = UpdateMapAction;
                if (Map.Release != null && prevMapAction != MapAction)
                {
                    _myMapsViewModel.UpdateProductGroupUpdates(Map.Release.ProductGroupCode, MapAction);
                }
            }
        }
        public bool IsPrimaryHovered { get; private set; }

        public bool IsUpdateHovered { get; private set; }

        public bool IsUpdateAvailable //Logic for when the update option should appear
        {
            get
            {
                // The `when` guards require that the tab match the storage location of the update
                // state.
                switch (MapState)
                {
                    case MapState.UpdateAvailableInternal when CurrentTab == DeviceManagement.StorageLocation.Internal:
                    case MapState.UpdateAvailableRemovable when CurrentTab == DeviceManagement.StorageLocation.Sd:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public Dictionary<DeviceManagement.StorageLocation, bool> WillSelectionCauseOversize
        {
            get => _willSelectionCauseOversize;
            set
            {
                if (Set(ref _willSelectionCauseOversize, value))
                {
                    RaisePropertyChanged(nameof(IsDisabled));
                }
            }
        }

        public Dictionary<DeviceManagement.StorageLocation, bool> WillUpdateCauseOversize
        {
            get => _willUpdateCauseOversize;
            set
            {
                if (Set(ref _willUpdateCauseOversize, value))
                {
                    RaisePropertyChanged(nameof(IsDisabled));
                    RaisePropertyChanged(nameof(IsUpdateDisabled));
                }
            }
        }

        public bool IsUpdateDisabled //Logic for when the secondary checkbox is disabled, represented by mystery features icon
        {
            // This is only disabled while unchecked, so an update that is already selected can
            // still be cleared even if it overflows storage.
            get { return WillUpdateCauseOversize.Any(i => i.Value) && !IsUpdateChecked; }
        }
        public string PrimaryTooltip //Logic and message to display for map item tool tip
        {
            get
            {
                // Order matters. A required map always shows its own message, even when IsDisabled
                // is true for another reason.
                if (!Map.CanUninstall)
                    return R.MapRequiredForYourDevice;
                if (IsDisabled)
                {
                    if (_restricted)
                        return R.Disabled;
                    if (CurrentTab == DeviceManagement.StorageLocation.Sd && (WillSelectionCauseOversize[DeviceManagement.StorageLocation.Internal]))
                        return R.UniversalMapSdStorageTooltip;
                    return WillSelectionCauseOversize.Values.Any() ? R.NotEnoughSpaceAvailableForMap : R.MapAlreadyInstalledToAlternateStorage;
                }
                return null;
            }
        }
        public Operations.Map.MapAction CheckMapAction
        {
            get
            {
                // When unchecked, the result is an install on the tab's location, or a move if the
                // map sits on the other location. When checked, a pending install clears to None,
                // as does a pending move onto this tab from the other location. Anything else
                // becomes an uninstall from the tab's location. The result is None when nothing
                // applies.
                return !IsChecked
                    ? CurrentTab switch
                    {
                        //DeviceManagement.StorageLocation.Internal
                        DeviceManagement.StorageLocation.Internal => MapState switch
                        {
                            MapState.NotInstalled => MapAction.InstallInternal,
                            MapState.InstalledRemovable => MapAction.MoveToInternal,
                            MapState.UpdateAvailableRemovable => MapAction.MoveToInternal,
                            _ => MapAction.None
                        },
                        //DeviceManagement.StorageLocation.Sd
                        DeviceManagement.StorageLocation.Sd => MapState switch
                        {
                            MapState.NotInstalled => MapAction.InstallRemovable,
                            MapState.InstalledInternal => MapAction.MoveToRemovable,
                            MapState.UpdateAvailableInternal => MapAction.MoveToRemovable,
                            _ => MapAction.None
                        },
                        _ => MapAction.None
                    }
                    : MapState == MapState.NotInstalled
                        ? MapAction.None
                        : CurrentTab switch
                        {
                            //DeviceManagement.StorageLocation.Internal
                            DeviceManagement.StorageLocation.Internal => MapState switch
                            {
                                MapState.InstalledRemovable => MapAction.None,
                                MapState.UpdateAvailableRemovable => MapAction.None,
                                _ => MapAction.UninstallInternal
                            },
                            //DeviceManagement.StorageLocation.Sd
                            DeviceManagement.StorageLocation.Sd => MapState switch
                            {
                                MapState.InstalledInternal => MapAction.None,
                                MapState.UpdateAvailableInternal => MapAction.None,
                                _ => MapAction.UninstallRemovable
                            },
                            _ => MapAction.None
                        };
            }
        }

        public Operations.Map.MapAction UpdateMapAction
        {
            get
            {
                // This only yields UpdateInternal or UpdateRemovable when the update is not
                // already checked and the state matches the tab. A checked box, or a tab without
                // an update, yields None, which clears the selection.
                return !IsUpdateChecked ? CurrentTab switch
                {
                    //DeviceManagement.StorageLocation.Internal
                    DeviceManagement.StorageLocation.Internal => MapState switch
                    {
                        MapState.UpdateAvailableInternal => MapAction.UpdateInternal,
                        _ => MapAction.None
                    },
                    //DeviceManagement.StorageLocation.Sd
                    DeviceManagement.StorageLocation.Sd => MapState switch
                    {
                        MapState.UpdateAvailableRemovable => MapAction.UpdateRemovable,
                        _ => MapAction.None
                    },
                    _ => MapAction.None
                } : MapAction.None;
            }
        }

        public string MapType => Map.MapType;
        #endregion

        private DeviceManagement.StorageLocation m_currentTab;
        private MapAction m_mapAction;
        /// <summary>
        /// Snapshot of MapAction taken before a primary toggle, used to roll back a declined
        /// duplicate selection.
        /// </summary>
        private MapAction m_prevMapAction;
        private MapInstallOption m_installOption;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the MapItemViewModel class.
        /// </summary>
        public MapItemViewModel(
            INavigationService navService,
            UI.OptionalMaps.MapActions.SelectRegionViewModel.Factory selectRegionVMFactory,
            UniversalMap universalMap,
            DeviceManagement.StorageLocation? storageLocation, //If this map is installed, this will contain the StorageLocation
            Func<DeviceManagement.StorageLocation, MapActions.DuplicateMapSelectionViewModel> duplicateMapSelectionVMFactory,
            MyMapsViewModel myMapsViewModel, //Reference to parent ViewModel
            bool restricted) //These flags will indicate this map item should be disabled due to custom map item
        {
            // The three service dependencies are checked for null. The parent view model is stored
            // without a check, yet it is called on every action and hover change.
            m_navService = navService ?? throw new System.ArgumentNullException(nameof(navService));
            m_selectRegionVMFactory = selectRegionVMFactory ?? throw new System.ArgumentNullException(nameof(selectRegionVMFactory));
            m_duplicateMapSelectionVMFactory = duplicateMapSelectionVMFactory ?? throw new System.ArgumentNullException(nameof(duplicateMapSelectionVMFactory));
            Map = universalMap with { InstallationState = InstallationState.NotInstalled }; //Works on a copy of the map marked as not installed
            _myMapsViewModel = myMapsViewModel;
            _restricted = restricted;
            // Picks the single preferred install option. SingleOrDefault gives null when none is
            // preferred, so DisplayName falls back to the map's name; it throws when several are
            // preferred.
            InstallOption = Map.InstallOptions.SingleOrDefault(i => i.IsPreferred);

            // Region choice needs more than one install option and a map that can be uninstalled.
            CanChangeRegion = Map.CanUninstall && Map.InstallOptions.Length > 1;
            HasPreviewUrl = !string.IsNullOrWhiteSpace(InstallOption?.PreviewUrl);

            OriginalStorageLocation = storageLocation;
            ChangeRegionCommand = new AsyncCommand(ChangeRegion);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the <see cref="UniversalMapRequest"/> object based on the map item's UI state.
        /// </summary>
        /// <returns>Returns a map update request based on the UI state. If no actions are needed, null is returned.</returns>
        public UniversalMapRequest GetMapUpdateRequest()
        {
            // A row with no pending action contributes nothing. Otherwise the request carries the
            // copied map, the chosen option and the action.
            return MapAction == MapAction.None
                ? null
                : new UniversalMapRequest(Map, InstallOption, MapAction);
        }

        public void PrimaryHoverChanged(bool hovered)
        {
            // The flag is set before the parent is told, so UpdateHoverDelta sees the new hover
            // state.
            IsPrimaryHovered = hovered;
            _myMapsViewModel.UpdateHoverDelta();
        }

        public void UpdateHoverChanged(bool hovered)
        {
            IsUpdateHovered = hovered;
            _myMapsViewModel.UpdateHoverDelta();
        }

        public void UpdateMapActionChanged(MapAction mapAction)
        {
            // This goes through the private setter, so external changes raise the same
            // notifications and parent refresh as clicks do.
            MapAction = mapAction;
        }

        #endregion

        #region Others

        /// <summary>
        /// Builds a view model for modifying region selection options, tabs will automagically refresh and map item will move depending on whether or not a download is required
        /// </summary>
        public ICommand ChangeRegionCommand { get; }

        /// <summary>
        /// Factory for the MapItemViewModel.
        /// </summary>
        public delegate MapItemViewModel Factory(
            MyMapsViewModel myMapsViewModel,
            UniversalMap universalMap,
            DeviceManagement.StorageLocation? storageLocation, 
            bool restricted
        );
        #endregion

        #region Private Methods

        /// <summary>
        /// Implementation for modifying region selection, will call SelectRegionViewModel
        /// </summary>
        private async Task ChangeRegion(CancellationToken token)
        {
            // The same duplicate guard as the checkbox. Declining the dialog aborts the region
            // change.
            if (DuplicateSelectionCheck())
                return;
            // The modal returns a nullable tuple. Any result other than a filled pair, including
            // null from a cancelled dialog, maps to (null, None).
            var (newInstallOption, newAction) = m_navService.ShowModal<(MapInstallOption, MapAction)?>(
                    m_selectRegionVMFactory(_myMapsViewModel, this), true, ModalType.Generic) switch
                    {
                        (MapInstallOption x, MapAction y) => (x, y),
                        _ => (null as MapInstallOption, MapAction.None)
                    };

            // A cancelled picker leaves the option and action untouched.
            if (newInstallOption == null) return;

            // The option is set before the action, so the MapState raised by the option change is
            // current when MapAction notifies the parent.
            InstallOption = newInstallOption;
            MapAction = newAction;
            
            await _myMapsViewModel.RefreshCompositeProjectionAsync();
        }

        private bool DuplicateSelectionCheck()
        {
            // There are only two locations, so the other tab is whichever one is not current.
            var potentialTab = CurrentTab == DeviceManagement.StorageLocation.Internal
                ? DeviceManagement.StorageLocation.Sd
                : DeviceManagement.StorageLocation.Internal;
            // The dialog is only shown when this tab is unchecked but the map is already selected
            // or installed on the other tab. For example, if the state is InstalledRemovable,
            // there is no action and the tab is Internal, the user is asked.
            if (!IsChecked && IsCheckedForTab(potentialTab))
            {
                var result = m_navService.ShowModal<bool>(m_duplicateMapSelectionVMFactory(CurrentTab), true, ModalType.Generic);
                // A declined dialog restores the previous action and returns true. Callers then
                // skip their change. An accepted dialog returns false and the change proceeds.
                if (!result)
                {
                    MapAction = m_prevMapAction; //Reset to prev selection
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if map is currently selected for given tab.
        /// </summary>
        private bool IsCheckedForTab(DeviceManagement.StorageLocation tab)
        {
            // Both values are read once. MapState is computed, and the switch below uses both.
            var action = MapAction;
            var mapState = MapState;

            // A pending install, update or move onto the tab counts as checked. With no pending
            // action, an existing installation on that location counts. Uninstalls and moves away
            // count as unchecked. For example, with InstalledRemovable and MoveToInternal,
            // Internal is true and Sd is false.
            return
                tab switch
                {
                    DeviceManagement.StorageLocation.Internal => action switch
                    {
                        MapAction.InstallInternal
                            or MapAction.UpdateInternal
                            or MapAction.MoveToInternal => true,
                        MapAction.None => mapState switch
                        {
                            MapState.InstalledInternal => true,
                            MapState.UpdateAvailableInternal => true,
                            _ => false
                        },
                        _ => false
                    },
                    DeviceManagement.StorageLocation.Sd => action switch
                    {
                        MapAction.InstallRemovable or MapAction.UpdateRemovable or MapAction.MoveToRemovable => true,
                        MapAction.None => mapState switch
                        {
                            MapState.InstalledRemovable => true,
                            MapState.UpdateAvailableRemovable => true,
                            _ => false
                        },
                        _ => false
                    },
                    _ => false
                };
        }
        #endregion
    }
}
