/*
 * Backs an options page for the device's installed maps: it exposes the given display updates and
 * a reinstall command. Reinstall builds a map update wizard request for the injected update group
 * and opens the update intro page. It then asks the EULA agent about new EULAs and goes back if
 * they are not accepted. The page never blocks leaving it and never raises navigation
 * configuration changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Updates;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Options page for maps already on the device: the maps shown and reinstalling them through
    /// the update wizard for the given group.
    /// </summary>
    public class MapOptionsViewModel : ViewModelBase, INavigateAware
    {
        private readonly IClientDevice m_clientDevice;
        private readonly INavigationService m_navigationService;
        private readonly IEulaServiceAgent m_eulaAgent;
        private readonly Func<UpdateWizardRequest, Owned<UpdateIntroViewModel>> m_updateIntroFactory;
        private readonly UpdateGroup m_updateGroup;

        /// <summary>
        /// Both back actions are always available on this page.
        /// </summary>
        public bool CanGoBack => true;
        public bool CanGoBackToRoot => true;

        public IReadOnlyList<IDisplayUpdate> DisplayUpdates { get; }

        public ICommand ReinstallCommand { get; }

        /// <summary>
        /// The accessors are empty, so subscribers are dropped and this event is never raised.
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged { add { } remove { } }

        public MapOptionsViewModel(IClientDevice clientDevice, INavigationService navigationService, IEulaServiceAgent eulaAgent,
            Func<UpdateWizardRequest, Owned<UpdateIntroViewModel>> updateIntroFactory, IReadOnlyList<IDisplayUpdate> displayUpdates, UpdateGroup updateGroup)
        {
            m_clientDevice = clientDevice ?? throw new ArgumentNullException(nameof(clientDevice));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_eulaAgent = eulaAgent ?? throw new ArgumentNullException(nameof(eulaAgent));
            m_updateIntroFactory = updateIntroFactory ?? throw new ArgumentNullException(nameof(updateIntroFactory));
            DisplayUpdates = displayUpdates ?? throw new ArgumentNullException(nameof(displayUpdates));
            m_updateGroup = updateGroup ?? throw new ArgumentNullException(nameof(updateGroup));

            ReinstallCommand = new RelayCommand(Reinstall);
        }

        /// <summary>
        /// Always returns true, so navigating away is never cancelled.
        /// </summary>
        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args) => true;

        private void Reinstall()
        {
            // The request ties the wizard to this device and to the constructor's update group.
            // Its UpdateGroup is what the EULA check below receives.
            var request = UpdateWizardRequest.CreateMapUpdateWizardRequest(m_clientDevice, m_updateGroup);

            // As on the optional map options page: the intro is shown first, and declining the
            // new EULAs goes back from it.
            m_navigationService.Navigate(m_updateIntroFactory(request));

            // A false result pops the intro page pushed just above. On acceptance the wizard stays
            // open.
            if (!m_eulaAgent.AcceptNewEulas(request.UpdateGroup))
            {
                m_navigationService.GoBack();
            }
        }
    }
}
