/*
 * Loads a device's garage content and shows it through a filterable list of item view models. The
 * constructor picks filter options from the device's data types and starts loading at once.
 * Loading fetches garage content from the update service, then runs a prepare-garage operation to
 * learn which update keys are already installed, and builds one item per update through the
 * injected factory. If either step fails, a modal offers a retry that reloads, or else navigates
 * back. The install and delete commands delegate to the item, then copy the new install state to
 * its related items.
 */
using Dorleren.Omt.Express.UI.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Garage;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Garage;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Task = System.Threading.Tasks.Task;

namespace Dorleren.Omt.Express.UI.Store.Vehicles
{
    /// <summary>
    /// The <see cref="GarageViewModel"/> class provides the view model that
    /// facilitates the visual representation of the Garage.
    /// </summary>
    [SuppressMessage( "ReSharper", "ConditionIsAlwaysTrueOrFalse" )]
    [SuppressMessage( "ReSharper", "ConstantConditionalAccessQualifier" )]
    public class GarageViewModel : ViewModelBase, INavigateAware
    {
        private readonly IClientDevice m_device;
        private readonly List<GarageFilterType> m_filterTypes = new List<GarageFilterType>();
        private readonly IUpdateService m_updateService;
        private readonly IOperationService m_operationService;
        private readonly INavigationService m_navigationService;
        /// <summary>
        /// Creates an item view model from a garage update and a flag telling whether that update
        /// is already installed.
        /// </summary>
        private readonly Func<IGarageUpdate, bool, GarageItemViewModel> m_garageItemFactory;
        private readonly RelayCommand<GarageItemViewModel> m_installCommand;
        private readonly RelayCommand<GarageItemViewModel> m_deleteCommand;
        /// <summary>
        /// Holds the full, unfiltered list. It stays null until the first successful load assigns
        /// it.
        /// </summary>
        private List<GarageItemViewModel> m_garageItems;
        private GarageFilterType m_selectedFilter;
        /// <summary>
        /// Becomes true only when the device supports both vehicles and voices.
        /// </summary>
        private bool m_hasFilterOptions;

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gets or sets the loading task for this view model.
        /// </summary>
        public TaskAdapter LoadingTask { get; private set; }

        /// <summary>
        /// Gets or sets the available items to display.
        /// </summary>
        public List<GarageItemViewModel> GarageItems
        {
            // Filters on every read instead of storing filtered lists. All returns the stored list
            // itself, while the other filters return a new list. For example, with the Voices
            // filter and loaded items of types Vehicle, Voice and Voice, the getter returns a new
            // list holding the two Voice items.
            get
            {
                // Before the load completes there is nothing to filter, so null is passed through
                // to the view.
                if( m_garageItems == null )
                {
                    return m_garageItems;
                }

                GarageContentType filter;
                switch(SelectedFilter)
                {
                    case GarageFilterType.All:
                        return m_garageItems;
                    case GarageFilterType.Bundles:
                        // The Bundles filter maps to the Collection content type.
                        filter = GarageContentType.Collection;
                        break;
                    case GarageFilterType.Vehicles:
                        filter = GarageContentType.Vehicle;
                        break;
                    case GarageFilterType.Voices:
                        filter = GarageContentType.Voice;
                        break;
                    default:
                        // Any enum value outside the four handled cases makes the getter throw.
                        throw new ArgumentOutOfRangeException();
                }

                // The result is a copy, so adding or removing entries in it does not change the
                // stored list.
                return m_garageItems.Where( x => x.Type == filter ).ToList();
            }
            // Set raises a change notification only when the new list is a different reference.
            private set => Set( () => GarageItems, ref m_garageItems, value );
        }
        
        public List<GarageFilterType> FilterTypes => m_filterTypes;

        
        public GarageFilterType SelectedFilter
        {
            get => m_selectedFilter;
            set
            {
                Set( () => SelectedFilter, ref m_selectedFilter, value );
                // GarageItems depends on the filter but has no backing field of its own to set, so
                // the view is told directly to re-read it.
                RaisePropertyChanged( () => GarageItems );
            }
        }

        public bool HasFilterOptions
        {
            get => m_hasFilterOptions;
            set => Set( () => HasFilterOptions, ref m_hasFilterOptions, value );
        }

        /// <summary>
        /// Gets a command to install a <see cref="GarageItemViewModel"/>.
        /// </summary>
        public RelayCommand<GarageItemViewModel> InstallCommand => m_installCommand;

        /// <summary>
        /// Gets a command to delete a <see cref="GarageItemViewModel"/>.
        /// </summary>
        public RelayCommand<GarageItemViewModel> DeleteCommand => m_deleteCommand;

        /// <inheritdoc />
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
        {
            // The empty accessors discard any subscriber, so this event is never raised.
            add {}
            remove {}
        }

        /// <inheritdoc />
        public bool CanGoBack => true;

        /// <inheritdoc />
        public bool CanGoBackToRoot => true;

        /// <summary>
        /// Initializes a new instance of the <see cref="GarageViewModel"/> class.
        /// </summary>
        /// <param name="device">The root device to store items on.</param>
        /// <param name="updateService">The <see cref="IUpdateService"/> for getting Garage information.</param>
        /// <param name="opService">The <see cref="IOperationService"/> for get the installed items.</param>
        /// <param name="navService">The <see cref="INavigationService"/> for navigating.</param>
        /// <param name="garageItemFact">The <see cref="GarageItemViewModel"/> factory.</param>
        public GarageViewModel( IClientDevice device, IUpdateService updateService, IOperationService opService, INavigationService navService,
                                 Func<IGarageUpdate, bool, GarageItemViewModel> garageItemFact )
        {
            if( device == null )
            {
                throw new ArgumentNullException( nameof(device) );
            }

            if( updateService == null )
            {
                throw new ArgumentNullException( nameof(updateService) );
            }

            if( opService == null )
            {
                throw new ArgumentNullException( nameof(opService) );
            }

            if( navService == null )
            {
                throw new ArgumentNullException( nameof(navService) );
            }

            m_device = device;
            m_updateService = updateService;
            m_operationService = opService;
            m_garageItemFactory = garageItemFact;
            m_navigationService = navService;
            m_installCommand = new RelayCommand<GarageItemViewModel>( InstallItemAsync );
            m_deleteCommand = new RelayCommand<GarageItemViewModel>( DeleteItemAsync );

            // The keys "Vehicle" and "Voices" are matched exactly against the device's data type
            // keys.
            var hasVehicleDataTypes = m_device.Device.DataTypes.Any( x => x.Key == "Vehicle" );
            if( hasVehicleDataTypes )
            {
                m_filterTypes.Add( GarageFilterType.Vehicles );
            }

            var hasVoiceDataTypes = m_device.Device.DataTypes.Any( x => x.Key == "Voices" );
            if( hasVoiceDataTypes )
            {
                m_filterTypes.Add( GarageFilterType.Voices );
            }

            // With both types present, the list becomes All, Vehicles, Voices, Bundles. With only
            // one type, it holds just that type and HasFilterOptions stays false.
            if( hasVehicleDataTypes && hasVoiceDataTypes )
            {
                // Writing the field directly bypasses the property setter, so no change
                // notification is raised here.
                m_hasFilterOptions = true;
                m_filterTypes.Insert( 0, GarageFilterType.All );
                m_filterTypes.Add( GarageFilterType.Bundles );
            }

            // This goes through the setter, so GarageItems is notified as well. If no filter type
            // was added, the enum's default value is selected.
            SelectedFilter = m_filterTypes.FirstOrDefault();
            
            // Loading starts inside the constructor. The view observes its progress through
            // LoadingTask.
            LoadingTask = new TaskAdapter( LoadGarageItemsAsync(), UiConstants.MiniumExecutionTimeShort );
        }

        /// <inheritdoc />
        public bool OnNavigateAway( NavigationDirection direction, NavigationArgs args )
        {
            return true;
        }

        private async Task LoadGarageItemsAsync()
        {
            GarageUpdateResponse garageData = null;
            try
            {
                // A thrown exception is logged and then handled like a null response, so both
                // failures lead to the same retry modal.
                garageData = await m_updateService.GetGarageContentAsync();
            }
            catch( Exception ex )
            {
                Logger.Error( ex, "Failed to get garage data" );
            }

            if( garageData == null )
            {
                await ShowTryAgainModal();
                return;
            }

            // The request carries materialized copies of each content group together with the
            // device.
            var request = new PrepareGarageRequest
            {
                Device = m_device.Device,
                Collections = garageData.Collections.ToList(),
                Vehicles = garageData.Vehicles.ToList(),
                Voices = garageData.Voices.ToList()
            };

            // Starting the operation returns a token, and the prepare result is then awaited by
            // that token.
            var opResponse = m_operationService.StartPrepareGarage( request );
            var opRequest = new OperationRequest {Token = opResponse.Token};

            PrepareGarageResponse garageReponse = null;

            try
            {
                garageReponse = await m_operationService.GetPrepareGarageResultAsync( opRequest );
            }
            catch( Exception ex )
            {
                Logger.Error( ex, "Failed to get garage data" );
            }

            if( garageReponse == null )
            {
                await ShowTryAgainModal();
                return;
            }

            var items = new List<GarageItemViewModel>();
            // An item counts as installed when its UpdateKey appears in the matching installed
            // set. For example, a vehicle with key K is created installed only if
            // InstalledVehicles contains K.
            var vehicles = garageData.Vehicles.Select( x => m_garageItemFactory( x, garageReponse.InstalledVehicles.Contains( x.UpdateKey ) ) )
                                         .OrderBy( x => x.Title );
            var voices = garageData.Voices.Select( x => m_garageItemFactory( x, garageReponse.InstalledVoices.Contains( x.UpdateKey ) ) )
                                   .OrderBy( x => x.Title );
            var collections = garageData.Collections.Select( x => m_garageItemFactory( x, garageReponse.InstalledCollections.Contains( x.UpdateKey ) ) )
                                         .OrderBy( x => x.Title );
            // The order is vehicles, then voices, then collections, with each group sorted by
            // title. The All filter therefore shows the groups one after another rather than one
            // list sorted by title.
            items.AddRange( vehicles );
            items.AddRange( voices );
            items.AddRange( collections );
            // Assigning the property raises the change notification that fills the view.
            GarageItems = items.ToList();
        }

        private async Task ShowTryAgainModal()
        {
            var message = MessageViewModel.CreateMultiOptionMessage( Properties.Resources.ServerErrorTitle,
                                                                     Properties.Resources.ServerErrorBody,
                                                                     Properties.Resources.TryAgain, Properties.Resources.Cancel );
            // The modal's boolean result chooses between trying again and leaving the page.
            if (m_navigationService.ShowModal( message, true, ModalType.Generic ))
            {
                // A retry runs the whole load again. If it fails again, another modal is shown, so
                // repeated failures nest these calls.
                await LoadGarageItemsAsync();
            }
            else
            {
                // Passing null to GoBack means no navigation arguments are sent back.
                m_navigationService.GoBack( null );
            }
        }

        /// <summary>
        /// Because this method is async void, an exception that escaped it would not reach any
        /// caller, so every failure is caught and logged here. Related items are updated only after
        /// the delete succeeds.
        /// </summary>
        private async void DeleteItemAsync( GarageItemViewModel itemVm )
        {
            var cancelSource = new CancellationTokenSource();
            try
            {
                await itemVm.DeleteItemAsync( cancelSource.Token );
                UpdateRelatedUpdates( itemVm.Update, false );
            }
            catch( Exception ex )
            {
                Logger.Error( ex, "Failed to Delete item." );
            }
        }

        /// <summary>
        /// The same pattern applies as for delete, except that related items are marked as
        /// installed after a successful install.
        /// </summary>
        private async void InstallItemAsync( GarageItemViewModel itemVm )
        {
            var cancelSource = new CancellationTokenSource();
            try
            {
                await itemVm.InstallItemAsync( cancelSource.Token );
                UpdateRelatedUpdates( itemVm.Update, true );
            }
            catch( Exception ex )
            {
                Logger.Error( ex, "Failed to install item." );
            }
        }

        /// <summary>
        /// This keeps bundle members and their bundles consistent by copying one item's new install
        /// state to each related update.
        /// </summary>
        private void UpdateRelatedUpdates( IGarageUpdate garageUpdate, bool isInstalled )
        {
            // An update without related updates leaves every other item unchanged.
            if( garageUpdate.RelatedUpdates == null )
            {
                return;
            }
            // Set related updates to the given install state
            foreach( var update in garageUpdate.RelatedUpdates )
            {
                // The search runs over all loaded items, so a related item hidden by the current
                // filter is found as well.
                var item = m_garageItems.FirstOrDefault( x => x.Update.UpdateKey.Equals( update.UpdateKey ) );
                // A related key that matches no loaded item is skipped without error.
                if( item != null )
                {
                    item.IsInstalled = isInstalled;
                }
            }
        }
    }
}
