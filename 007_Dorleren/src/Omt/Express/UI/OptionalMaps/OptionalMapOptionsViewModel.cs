/*
 * Drives the options page for an optional map update group. It offers a reinstall through the
 * update wizard and a help link, and it offers a folder choice when the group's first universal
 * map supports a computer install. The first entry of UpdateGroup.UniversalMaps decides both
 * CanInstallToComputer and whether browsing is set up, so the group must hold at least one map or
 * First throws. Reinstalling navigates to the update intro screen and steps back again if the new
 * EULAs are not accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.OptionalMaps.Installation;
using Dorleren.Omt.Express.UI.Settings;
using Dorleren.Omt.Express.UI.Updates;
using Dorleren.Omt.Express.UI.Util;
using Networking.Omt.Dto.UniversalMaps;
using Operations.Map;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Util.IO;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows.Forms;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    public class OptionalMapOptionsViewModel : ViewModelBase, INavigateAware
    {
        private readonly IClientDevice m_clientDevice;
        private readonly IEulaServiceAgent m_eulaAgent;
        private readonly ILinkProcess m_linkProcess;
        private readonly INavigationService m_navigationService;
        private readonly UpdateGroup m_updateGroup;
        private readonly DisplayOption m_displayOption;
        private readonly Func<UpdateWizardRequest, Owned<UpdateIntroViewModel>> m_updateIntroFactory;
        private readonly Func<UniversalMapComputerInstallOperationRequest, Owned<UniversalMapProgressViewModel>> m_universalMapProgressFactory;
        private string m_baseCampPath;

        public bool CanGoBack => true;
        public bool CanGoBackToRoot => true;

        /// <summary>
        /// Re-evaluated on each read, but it checks the same first map as the constructor, so it
        /// agrees with CanSelectBaseCampPath.
        /// </summary>
        public bool CanInstallToComputer => m_updateGroup.UniversalMaps.First().ComputerInstall != null;

        public IReadOnlyList<IDisplayUpdate> DisplayUpdates { get; }

        public string DisplayName { get; set; }

        public ICommand LearnAboutBaseCampCommand { get; }

        public ICapabilities Capabilities => m_clientDevice.Capabilities;

        public ICommand ReinstallCommand { get; }

        public string BaseCampPath
        {
            get => m_baseCampPath;
            set => Set(() => BaseCampPath, ref m_baseCampPath, value);
        }

        public bool CanSelectBaseCampPath { get; }

        public ICommand BrowseCommand { get; }

        /// <summary>
        /// The accessors neither store nor remove handlers, so a subscriber is never called.
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged { add { } remove { } }

        public OptionalMapOptionsViewModel(IClientDevice clientDevice, INavigationService navigationService,
            ILinkProcess linkProcess, IEulaServiceAgent eulaAgent, Func<UpdateWizardRequest, Owned<UpdateIntroViewModel>> updateIntroFactory, 
            Func<UniversalMapComputerInstallOperationRequest, Owned<UniversalMapProgressViewModel>> universalMapProgressFactory, UpdateGroup updateGroup, DisplayOption displayOption)
        {
            // Every dependency is required, and a null argument fails construction at once rather
            // than at first use.
            m_clientDevice = clientDevice ?? throw new ArgumentNullException(nameof(clientDevice));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_eulaAgent = eulaAgent ?? throw new ArgumentNullException(nameof(eulaAgent));
            m_updateIntroFactory = updateIntroFactory ?? throw new System.ArgumentNullException(nameof(updateIntroFactory));
            m_universalMapProgressFactory = universalMapProgressFactory ?? throw new System.ArgumentNullException(nameof(universalMapProgressFactory));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_updateGroup = updateGroup ?? throw new ArgumentNullException(nameof(updateGroup));
            m_displayOption = displayOption ?? throw new ArgumentNullException(nameof(displayOption));

            DisplayName = m_displayOption.DisplayName;

            // When the first map has no computer install, BrowseCommand stays null and
            // BaseCampPath keeps its null default.
            if (m_updateGroup.UniversalMaps.First().ComputerInstall != null)
            {
                CanSelectBaseCampPath = true;
                BrowseCommand = new RelayCommand(Browse);
                var commonAppDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // Assigned through the property so PropertyChanged fires; the default is the same
                // folder that ComputerMapItemViewModel.Install targets.
                BaseCampPath = PathUtil.SafeCombine(commonAppDataFolderPath, "Dorleren", "Maps");
            }
            else
                CanSelectBaseCampPath = false;
            ReinstallCommand = new RelayCommand(ReinstallMap);
            LearnAboutBaseCampCommand = new RelayCommand(LearnAboutBaseCamp);
        }

        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            // Leaving this page is allowed in every direction and for any arguments.
            return true;
        }

        private void ReinstallMap()
        {
            // Returns early when the first map offers more than one install option; a null
            // InstallOptions turns the comparison into null > 1, which is false, so reinstall
            // proceeds.
            if (m_updateGroup.UniversalMaps.First().InstallOptions?.Count() > 1)
                return;

            UpdateWizardRequest request = UpdateWizardRequest.CreateMapUpdateWizardRequest(m_clientDevice, m_updateGroup);

            // The intro screen is shown before the EULA prompt, so a refusal has to step back off
            // it with GoBack.
            m_navigationService.Navigate(m_updateIntroFactory(request));

            if (!m_eulaAgent.AcceptNewEulas(request.UpdateGroup))
            {
                m_navigationService.GoBack();
            }
        }

        private void LearnAboutBaseCamp()
        {
            var cultureCode = System.Globalization.CultureInfo.CurrentCulture.Name;
            // The current culture name, such as en-US, selects the localized page inside the link.
            m_linkProcess.TryStart($@"https://www.mapmaker.example/{cultureCode}/shop/downloads/basecamp", null);
        }

        private void Browse()
        {
            FolderBrowserDialog folderSelector = new FolderBrowserDialog();
            if (folderSelector.ShowDialog() == DialogResult.OK)
                BaseCampPath = folderSelector.SelectedPath;
            // Disposed whether or not the user confirmed; each browse creates a fresh dialog.
            folderSelector.Dispose();
        }
    }
}
