/*
 * Represents one bundled map offered for a unit in the optional maps list. Install builds a
 * computer-install request aimed at the machine-wide application data maps folder. It then
 * navigates to the progress screen that the injected factory builds from that request. The
 * coverage command opens a resizable modal for the preview address, and it is enabled only while
 * that address holds non-blank text.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.OptionalMaps.Installation;
using Dorleren.Omt.Express.UI.OptionalMaps.MapActions;
using Networking.Omt.Dto.UniversalMaps;
using Operations.Map;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Util.IO;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    public class ComputerMapItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Creation signature that takes only the unit id and the map; the navigation service and
        /// progress factory in the constructor are not part of it, so whatever builds the delegate
        /// must supply them.
        /// </summary>
        public delegate ComputerMapItemViewModel Factory(uint unitId, BundledMap map);

        private readonly BundledMap _map;
        private readonly Func<UniversalMapComputerInstallOperationRequest, Owned<UniversalMapProgressViewModel>> _universalMapProgressFactory;
        private readonly INavigationService _navigationService;
        private readonly uint _unitId;
        private readonly string _previewUrl;

        public ComputerMapItemViewModel(BundledMap map, INavigationService navigationService, uint unitId, Func<UniversalMapComputerInstallOperationRequest, Owned<UniversalMapProgressViewModel>> universalMapProgressFactory)
        {
            _map = map;
            _navigationService = navigationService;
            _unitId = unitId;
            _universalMapProgressFactory = universalMapProgressFactory;
            _previewUrl = null;

            InstallCommand = new RelayCommand(Install);
            // The can-execute check and the command body test the same condition, so the modal can
            // open only when _previewUrl has text.
            ViewMapCoverageCommand = new AsyncCommand(ViewMapCoverage, CanViewMapCoverage);
        }

        public string DisplayName => _map.DisplayName;
        public ICommand InstallCommand { get; }

        public ICommand ViewMapCoverageCommand { get; }

        private void Install()
        {
            // CommonApplicationData is machine-wide rather than per user, so every account on the
            // computer resolves to the same maps folder.
            string commonAppDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string mapsFolderPath = PathUtil.SafeCombine(commonAppDataFolderPath, "Dorleren", "Maps");

            var request = new UniversalMapComputerInstallOperationRequest(_unitId, mapsFolderPath, LocaleHelper.GetDorlerenLocale(false), _map, _map.DownloadHosts);
            // The factory returns an Owned wrapper, and that wrapper itself, not its Value, is
            // what the navigation service receives.
            _navigationService.Navigate(_universalMapProgressFactory(request));
        }


        private async Task ViewMapCoverage(CancellationToken arg)
        {
            if (!string.IsNullOrWhiteSpace(_previewUrl))
                _navigationService.ShowModal(new MapCoverageViewModel(new Uri(_previewUrl)), true, ModalType.Resizable);
        }

        private bool CanViewMapCoverage(object arg)
        {
            return !string.IsNullOrWhiteSpace(_previewUrl);
        }
    }
}
