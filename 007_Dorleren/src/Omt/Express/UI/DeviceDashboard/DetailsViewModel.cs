/*
 * Shows one update group for a device. On Install All, it has the licence agent accept any new
 * agreements and then opens the update intro. The intro page is made by a factory from a map
 * update request that is built from the device and the group.
 */
using System;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Updates;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// The page of a device's available updates; Install All accepts their licence agreements
    /// and opens the update intro for all of them.
    /// </summary>
    public class DetailsViewModel : ViewModelBase
    {
        private readonly IClientDevice m_device;
        private readonly INavigationService m_navigationService;
        private readonly IEulaServiceAgent m_eulaAgent;
        /// <summary>
        /// The factory returns Owned pages, so whoever holds the result can dispose of the page's
        /// lifetime scope.
        /// </summary>
        private readonly Func<UpdateWizardRequest, Owned<UpdateIntroViewModel>> m_updateIntroFactory;

        public DetailsViewModel(
            UpdateGroup updateGroup,
            IClientDevice device,
            INavigationService navigationService,
            IEulaServiceAgent eulaAgent,
            Func<UpdateWizardRequest, Owned<UpdateIntroViewModel>> updateIntroFactory)
        {
            UpdateGroup = updateGroup;
            m_device = device;
            m_navigationService = navigationService;
            m_eulaAgent = eulaAgent;
            m_updateIntroFactory = updateIntroFactory;
            InstallAllCommand = new RelayCommand(InstallAll);
        }

        public string Title => Resources.UpdatesAvailableTitle;

        public string InstallAllText => Resources.InstallAll;

        public UpdateGroup UpdateGroup { get; }

        public ICommand InstallAllCommand { get; }

        private void InstallAll()
        {
            if (!m_eulaAgent.AcceptNewEulas(UpdateGroup))
            {
                // When the agent returns false, nothing is started and the user stays on this
                // page.
                return;
            }

            // The Owned wrapper is handed to navigation as it is.
            m_navigationService.Navigate(m_updateIntroFactory(UpdateWizardRequest.CreateMapUpdateWizardRequest(m_device, UpdateGroup)));
        }
    }
}
