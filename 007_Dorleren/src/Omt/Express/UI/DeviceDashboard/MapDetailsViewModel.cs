/*
 * Prepares the map reinstall details screen and sends the user on to option screens for single
 * maps. The constructor narrows each universal map reinstall to its preferred install option, then
 * LoadMapUpdates turns the update group's reinstalls and those universal maps into bindable lists.
 * Three relay commands take an item from the view, build an owned options view model through a
 * factory, and hand it to the navigation service, each with its own choice of update group.
 */
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.OptionalMaps;
using Dorleren.Omt.Service.Update.Map;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Networking.Omt.Dto.UniversalMaps;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Pairs a universal map with the label shown for it; MapDetailsViewModel fills DisplayName
    /// from the map's first install option and its release.
    /// </summary>
    public class DisplayOption
    {
        public UniversalMap ParentMap { get; set; }
        public string DisplayName { get; set; }
    }

    public class MapDetailsViewModel : ViewModelBase, INavigateAware
    {
        private readonly INavigationService m_navigationService;
        private readonly Func<IReadOnlyList<IDisplayUpdate>, UpdateGroup, Owned<MapOptionsViewModel>>
            m_mapOptionsViewModelFactory;
        private readonly Func<UpdateGroup, DisplayOption, Owned<OptionalMaps.OptionalMapOptionsViewModel>>
            m_optionalMapOptionsViewModelFactory;
        private readonly UpdateGroup m_updateGroup;
        private IEnumerable<IDisplayUpdate> m_mapReinstalls;
        private IEnumerable<DisplayOption> m_universalMapDisplayOptions;
        /// <summary>
        /// Filled only in the constructor, with copies whose InstallOptions hold the single
        /// preferred option, which LoadMapUpdates relies on when it reads index zero.
        /// </summary>
        private List<UniversalMap> m_universalMapReinstalls = new List<UniversalMap>();

        public IClientDevice Device { get; }
        public IEnumerable<IDisplayUpdate> MapReinstalls
        {
            get => m_mapReinstalls;
            set => Set(ref m_mapReinstalls, value);
        }

        public List<UniversalMap> UniversalMapReinstalls
        {
            get => m_universalMapReinstalls;
            set => Set(ref m_universalMapReinstalls, value);
        }

        public IEnumerable<DisplayOption> UniversalMapDisplayOptions
        {
            get => m_universalMapDisplayOptions;
            set => Set(ref m_universalMapDisplayOptions, value);
        }

        public RelayCommand<IDisplayUpdate> MapOptionsCommand { get; }
        public RelayCommand<DisplayOption> UniversalMapOptionsCommand { get; }

        public RelayCommand<List<IDisplayUpdate>> CourseOptionsCommand { get; }

        public bool CanGoBack => true;
        public bool CanGoBackToRoot => true;

        public MapDetailsViewModel(
            IClientDevice device,
            INavigationService navService,
            UpdateGroup updateGroup,
            Func<IReadOnlyList<IDisplayUpdate>, UpdateGroup, Owned<MapOptionsViewModel>> mapOptionsViewModelFactory,
            Func<UpdateGroup, DisplayOption, Owned<OptionalMaps.OptionalMapOptionsViewModel>> optionalMapOptionsViewModelFactory,
            IEnumerable<UniversalMap> universalReinstalls
        )
        {
            Device = device ?? throw new ArgumentNullException(nameof(device));
            m_updateGroup = updateGroup ?? throw new ArgumentNullException(nameof(updateGroup));
            m_navigationService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_mapOptionsViewModelFactory = mapOptionsViewModelFactory ?? throw new ArgumentNullException(nameof(mapOptionsViewModelFactory));
            m_optionalMapOptionsViewModelFactory = optionalMapOptionsViewModelFactory ?? throw new ArgumentNullException(nameof(optionalMapOptionsViewModelFactory));

            // Must run before LoadMapUpdates. The with expression creates a new instance, so the
            // passed-in map is left as it was, and the new one keeps only the option chosen by
            // GetPreferredInstallOption; a map offering three install options becomes one whose
            // InstallOptions array has length one.
            foreach (UniversalMap reinstall in universalReinstalls)
            {
                var preferredInstallOption = reinstall.GetPreferredInstallOption();
                m_universalMapReinstalls.Add(reinstall with { InstallOptions = new MapInstallOption[]{preferredInstallOption} });
            }
            LoadMapUpdates();

            MapOptionsCommand = new RelayCommand<IDisplayUpdate>(MapOptions);
            UniversalMapOptionsCommand = new RelayCommand<DisplayOption>(UniversalMapOptions);
            CourseOptionsCommand = new RelayCommand<List<IDisplayUpdate>>(CoursesOptions);
        }

        /// <summary>
        /// Returns true whatever the direction or arguments.
        /// </summary>
        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }

        /// <summary>
        /// Handlers are neither stored nor raised, so subscribing to this event has no effect.
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
        {
            add { }
            remove { }
        }

        private void LoadMapUpdates()
        {
            var displayUpdates = new List<IDisplayUpdate>();
            var universalMapOptions = new List<DisplayOption>();
            // Reinstalls the device reports as rejected are left out; with four reinstalls of
            // which one is rejected, MapReinstalls receives three DisplayUpdate entries.
            foreach (var map in m_updateGroup.Reinstalls.Where(map => !Device.IsRejectedMap(map)))
            {
                var displayUpdate = new DisplayUpdate(map, Device);
                displayUpdates.Add(displayUpdate);
            }

            foreach (var universalMap in m_universalMapReinstalls)
            {
                // Index zero is the preferred option kept by the constructor, so the label names
                // that option together with the map's release.
                var displayOption = new DisplayOption()
                {
                    ParentMap = universalMap,
                    DisplayName = universalMap.InstallOptions[0].GetDisplayNameWithVersion(universalMap.Release),
                };
                universalMapOptions.Add(displayOption);
            }

            // Both lists are assigned through Set as new instances, so bound views get a property
            // change notification instead of seeing in-place edits.
            MapReinstalls = displayUpdates;
            UniversalMapDisplayOptions = universalMapOptions;
        }

        private void MapOptions(IDisplayUpdate displayUpdate)
        {
            // Wraps the chosen update in a one-item list to match the list-taking factory used by
            // the course path as well.
            var updateList = new List<IDisplayUpdate> {displayUpdate};
            NavigateToMapOptions(updateList);
        }

        private void UniversalMapOptions(DisplayOption displayOption)
        {
            var universalMapList = new List<UniversalMap>(){displayOption.ParentMap};
            // The options screen gets a new update group holding just this one universal map
            // rather than the dashboard's whole group, plus the display option with its label.
            var updateGroup = UpdateGroup.CreateUpdateGroup(universalMaps:universalMapList);
                var factory = m_optionalMapOptionsViewModelFactory(updateGroup, displayOption);
            m_navigationService.Navigate(factory);
        }

        private void CoursesOptions(List<IDisplayUpdate> displayUpdates)
        {
            // Unlike MapOptions, the whole incoming list and the dashboard's own update group are
            // passed unchanged, the list as a read-only wrapper.
            var factory = m_mapOptionsViewModelFactory(displayUpdates.AsReadOnly(), m_updateGroup);
            m_navigationService.Navigate(factory);
        }

        private void NavigateToMapOptions(List<IDisplayUpdate> displayUpdates)
        {
            // Builds a fresh group from just the current group's reinstalls rather than passing
            // m_updateGroup itself as CoursesOptions does.
            var updateGroup = UpdateGroup.CreateUpdateGroup(reinstalls: m_updateGroup.Reinstalls);
            var factory = m_mapOptionsViewModelFactory(displayUpdates.AsReadOnly(), updateGroup);
            m_navigationService.Navigate(factory);
        }
    }
}
