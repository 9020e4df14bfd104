/*
 * Offers options for the map on an updatable SD card, built from the reinstall response the
 * dashboard passes in. It shows the first map's display name. Its reinstall command forwards that
 * same response to the important notes page, the page a free update also passes through.
 */
using System;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.Properties;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight.Command;
using Networking.Omt.Dto.SdCardUpdateService;
using Dorleren.Omt.Express.UI.Updates.Sd;
using Autofac.Features.OwnedInstances;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public class UpdatableSdMapOptionsViewModel : ViewModelBase, INavigateAware
    {
        public delegate Owned<UpdatableSdMapOptionsViewModel> Factory(SdCardUpdateResponse sdCardUpdateResponse);

        private readonly SdCardUpdateResponse _sdCardUpdateResponse;
        private readonly INavigationService _navigationService;
        private readonly UpdatableSdImportantNotesViewModel.Factory _updatableSdImportantNotesVmFactory;
        public UpdatableSdMapOptionsViewModel(SdCardUpdateResponse sdCardUpdateResponse,
            INavigationService navigationService,
            UpdatableSdImportantNotesViewModel.Factory updatableSdImportantNotesVmFactory)
        {
            _sdCardUpdateResponse = sdCardUpdateResponse;
            _navigationService = navigationService;
            _updatableSdImportantNotesVmFactory = updatableSdImportantNotesVmFactory;

            DisplayName = sdCardUpdateResponse.Maps[0].DisplayName;
            // Reinstall is enabled only when the response holds exactly one map; zero or several
            // maps leave it disabled. The DisplayName line above already requires at least one
            // map.
            ReinstallCommand = new RelayCommand(Reinstall, () => _sdCardUpdateResponse.Maps.Length == 1);
        }

        public string DisplayName { get; }

        public ICommand ReinstallCommand { get; }

        private void Reinstall()
        {
            _navigationService.Navigate(_updatableSdImportantNotesVmFactory(_sdCardUpdateResponse));
        }

        #region INavigateAware

        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;

        public bool CanGoBack => true;

        public bool CanGoBackToRoot => true;

        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }

        #endregion
    }
}
