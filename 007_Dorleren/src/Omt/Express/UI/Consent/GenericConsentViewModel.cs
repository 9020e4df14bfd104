/*
 * Shows one consent dialog for a given consent type and state. The constructor starts fetching the
 * copy from the consent service at once, and every content-backed property reads the stored
 * content, so each yields null until it arrives. A response button takes one of two paths.
 * Granting while the state is Unknown closes the dialog without a call. Otherwise the choice is
 * sent together with the fetched copy, and a server-unavailable message is shown if the call
 * fails. Dispose passes any load exception to Observe.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Service.Consent;
using GalaSoft.MvvmLight.Command;
using Networking.ITServices.Dto;

namespace Dorleren.Omt.Express.UI.Consent
{
    public sealed class GenericConsentViewModel : DialogViewModelBase, IDisposable
    {
        private readonly IClientDevice m_clientDevice;
        private readonly ConsentState m_consentState;
        private readonly ConsentType m_consentType;
        private readonly IConsentService m_consentService;
        private readonly ILinkProcess m_linkProcess;
        private readonly INavigationService m_navigationService;
        private ConsentContent m_content;

        /// <summary>
        /// Holds the text of each copy entry in server order, and is null before the content has
        /// loaded.
        /// </summary>
        public IEnumerable<string> Body => m_content?.Content.Select(i => i.Copy);

        public ICommand CloseCommand { get; }

        public string Headline => m_content?.Headline;

        public TaskAdapter LoadDataTask { get; }

        public string PrimaryResponseText => m_content?.PrimaryResponseText;

        public ICommand PrivacyPolicyCommand { get; }

        /// <summary>
        /// Only the first link is used, so the text and the URL come from the same entry; both are
        /// null when there is no link.
        /// </summary>
        public string PrivacyPolicyText => m_content?.Links?.FirstOrDefault()?.Text;

        public string PrivacyPolicyUrl => m_content?.Links?.FirstOrDefault()?.Url;

        public ICommand ResponseCommand { get; }

        public string SecondaryResponseText => m_content?.SecondaryResponseText;

        public GenericConsentViewModel(
            IClientDevice clientDevice,
            ConsentType consentType,
            ConsentState consentState,
            IConsentService consentService,
            ILinkProcess linkProcess,
            INavigationService navigationService)
        {
            m_clientDevice = clientDevice ?? throw new ArgumentNullException(nameof(clientDevice));
            m_consentService = consentService ?? throw new ArgumentNullException(nameof(consentService));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_consentType = consentType;
            m_consentState = consentState;
            CloseCommand = new RelayCommand(CloseDialog);

            PrivacyPolicyCommand = new RelayCommand(() => m_linkProcess.TryStart(PrivacyPolicyUrl));
            ResponseCommand = new AsyncCommand<bool>(ResponseAsync);
            // Loading begins during construction, so the service call is already running when the
            // view binds.
            LoadDataTask = new TaskAdapter(LoadDataAsync(), UiConstants.MiniumExecutionTimeShort);
        }

        public void Dispose() => LoadDataTask.Exception?.Observe();

        private async Task LoadDataAsync()
        {
            m_content = await m_consentService.GetContentAsync(m_consentType, m_consentState);
            if (m_content == null)
            {
                // A null response faults the load task instead of leaving the dialog with empty
                // copy.
                throw new InvalidDataException("The consent content response was invalid.");
            }
            // An empty property name tells bindings that every property changed, so all
            // content-backed getters are read again.
            RaisePropertyChanged(string.Empty);
        }

        private async Task ResponseAsync(bool consented, CancellationToken token)
        {
            // Granting a consent whose state is Unknown returns without contacting the service.
            if (consented && m_consentState == ConsentState.Unknown)
            {
                CloseDialog();
                return;
            }

            // The contracts-server expects us to send back the same set of consent copy we received from it.
            var request = new SetConsentRequest(m_consentType, consented, m_content, false);
            var response = await m_consentService.SetConsentAsync(request);
            // The dialog closes before the result is checked, so on failure the error message
            // appears as a separate modal afterwards.
            CloseDialog();
            if (response.Success)
            {
                return;
            }

            var error = MessageViewModel.CreateSingleOptionMessage(
                Resources.ServerUnavailableTitle,
                Resources.ServerUnavailableConsentBody,
                Resources.OkButton);

            m_navigationService.ShowModal(error);
        }
    }
}
