/*
 * Continue takes one of two paths. When the request carries an update group, it wraps that group
 * in a web-install wizard request with a new no-space screen and no retry modal, then navigates to
 * the wizard the factory builds. Otherwise it starts a first-party DLC install from the request's
 * details and navigates to a progress screen that follows the single operation token returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Shared.Locale;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    /// <summary>
    /// The page before a web install: the content about to be installed. Continue installs an
    /// update group through the update wizard as a web install, or starts the install of the
    /// first-party add-on content and shows its progress; Cancel goes back.
    /// </summary>
    public class WebInstallIntroViewModel : ViewModelBase, ITitled
    {
        private readonly WebInstallWizardRequest m_request;
        private readonly INavigationService m_navigationService;
        private readonly IDlcService m_dlcService;
        private readonly Func<UpdateWizardRequest, Owned<IWizardViewModel<ICompletable<UpdateData>>>> m_wizardFactory;
        private readonly Func<Owned<WebInstallSpaceViewModel>> m_noSpaceFactory;
        private readonly Func<List<OperationToken>, IClientDevice, Owned<WebInstallProgressViewModel>> m_progressFactory;

        public WebInstallIntroViewModel(
            WebInstallWizardRequest request,
            INavigationService navigationService,
            IDlcService dlcService,
            Func<UpdateWizardRequest, Owned<IWizardViewModel<ICompletable<UpdateData>>>> wizardFactory,
            Func<Owned<WebInstallSpaceViewModel>> noSpaceFactory,
            Func<List<OperationToken>, IClientDevice, Owned<WebInstallProgressViewModel>> progressFactory)
        {
            // Every dependency is checked here, so a missing one fails at construction instead of
            // when Continue runs.
            m_request = request ?? throw new ArgumentNullException(nameof(request));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_dlcService = dlcService ?? throw new ArgumentNullException(nameof(dlcService));
            m_wizardFactory = wizardFactory ?? throw new ArgumentNullException(nameof(wizardFactory));
            m_noSpaceFactory = noSpaceFactory ?? throw new ArgumentNullException(nameof(noSpaceFactory));
            m_progressFactory = progressFactory ?? throw new ArgumentNullException(nameof(progressFactory));
            ContinueCommand = new RelayCommand(OnContinue);
            CancelCommand = new RelayCommand(() => m_navigationService.GoBack());
        }

        public string Title => m_request.Device.FriendlyName;

        public string ContentName => m_request.ContentName;

        public ICommand ContinueCommand { get; }

        public ICommand CancelCommand { get; }

        private void OnContinue()
        {
            // An update group takes precedence; the DLC details are read only when there is none.
            if (m_request.UpdateGroup != null)
            {
                // A new no-space screen is made for each Continue, so each wizard gets its own.
                var wizardRequest = UpdateWizardRequest.CreateExternalMapUpdateWizardRequest(m_request.Device, m_request.UpdateGroup, m_noSpaceFactory(), null);
                m_navigationService.Navigate(m_wizardFactory(wizardRequest));
                // Returning here keeps the DLC install from starting as well.
                return;
            }

            var details = m_request.FirstPartyDlcDetails;
            // The install allows internal storage, uses the current locale, and converts the
            // request's product type to the service's type. The response's token drives the
            // progress screen.
            var response = m_dlcService.StartDlcInstall(new InstallDlcRequest
            {
                Device = m_request.Device.Device,
                FirstPartyDlc = new InstallDlcRequest.FirstPartyDlcGroup
                {
                    Content = details.DlcDownloads.ToList(),
                    DownloadPartNumber = details.PartNumber
                },
                AllowInternal = true,
                Locale = LocaleHelper.GetDorlerenLocale(),
                ProductType = (Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Shop.ProductType?)m_request.ProductType
            });

            // The progress screen gets a one-token list and the device.
            m_navigationService.Navigate(m_progressFactory(new List<OperationToken> { response.Token }, m_request.Device));
        }
    }
}
