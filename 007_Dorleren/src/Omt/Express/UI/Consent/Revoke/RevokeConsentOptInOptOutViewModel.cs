/*
 * Loads ConnectUpload copy for the Granted state when OptIn is set and for Unknown otherwise. It
 * spreads that copy over a header, up to five copy entries, two button captions and a privacy link
 * caption, and routes both buttons by OptIn. With OptIn, the cancel button sends a grant and the
 * delete button sends a revoke, each carrying the fetched copy. Without OptIn, the cancel button
 * only cancels, and the delete button closes this dialog and opens the secondary revoke dialog.
 * Failed calls show a server-unavailable message through the navigation service.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Consent;
using GalaSoft.MvvmLight.Command;
using Networking.ITServices.Dto;

namespace Dorleren.Omt.Express.UI.Consent.Revoke
{
    /// <summary>
    /// Second step of the ConnectUpload consent flow. OptIn selects whether the buttons keep the consent or
    /// revoke it, and it also chooses which copy is loaded.
    /// </summary>
    public class RevokeConsentOptInOptOutViewModel : DialogViewModelBase
    {
        private readonly ILinkProcess m_linkProcess;
        private readonly IConsentService m_consentService;
        private readonly INavigationService m_navigationService;
        /// <summary>
        /// Builds the next dialog for the given device when the user chooses deletion without
        /// OptIn.
        /// </summary>
        private readonly Func<IClientDevice, RevokeConsentSecondaryViewModel> m_revokeConsentSecondaryViewModelFactory;

        private string m_pageHeader;
        private ConsentCopy m_primaryContent;
        private ConsentCopy m_secondaryContent;
        private ConsentCopy m_tertiaryContent;
        private ConsentCopy m_quarternaryContent;
        private ConsentCopy m_fifthContent;
        private string m_cancelButtonText;
        private string m_deleteDataButtonText;
        private string m_privacyButtonText;

        private ConsentContent m_content;

        public IAsyncCommand CancelCommand { get; }

        public IAsyncCommand DeleteMyDataCommand { get; }

        public ICommand LinkCommand { get; }

        public TaskAdapter LoadDataTask { get; }

        public ConsentType ConsentType => ConsentType.ConnectUpload;

        /// <summary>
        /// Set once in the constructor from OptIn and read by the load that starts there, so a
        /// later change does not reload the copy.
        /// </summary>
        public ConsentState ConsentState { get; set; }

        public bool OptIn { get; }

        public IClientDevice Device { get; }

        public string PageHeader
        {
            get => m_pageHeader;
            set => Set(ref m_pageHeader, value);
        }

        public ConsentCopy PrimaryContent
        {
            get => m_primaryContent;
            set => Set(ref m_primaryContent, value);
        }

        public ConsentCopy SecondaryContent
        {
            get => m_secondaryContent;
            set => Set(ref m_secondaryContent, value);
        }

        public ConsentCopy TertiaryContent
        {
            get => m_tertiaryContent;
            set => Set(ref m_tertiaryContent, value);
        }

        public ConsentCopy QuarternaryContent
        {
            get => m_quarternaryContent;
            set => Set(ref m_quarternaryContent, value);
        }

        public ConsentCopy FifthContent
        {
            get => m_fifthContent;
            set => Set(ref m_fifthContent, value);
        }

        public string CancelButtonText
        {
            get => m_cancelButtonText;
            set => Set(ref m_cancelButtonText, value);
        }

        public string DeleteDataButtonText
        {
            get => m_deleteDataButtonText;
            set => Set(ref m_deleteDataButtonText, value);
        }

        public string PrivacyButtonText
        {
            get => m_privacyButtonText;
            set => Set(ref m_privacyButtonText, value);
        }

        public RevokeConsentOptInOptOutViewModel(
            ILinkProcess linkProcess,
            IConsentService consentService,
            INavigationService navigationService,
            Func<IClientDevice, RevokeConsentSecondaryViewModel> revokeConsentSecondaryViewModelFactory,
            IClientDevice device,
            bool optIn = false)
        {
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_consentService = consentService ?? throw new ArgumentNullException(nameof(consentService));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_revokeConsentSecondaryViewModelFactory = revokeConsentSecondaryViewModelFactory ?? throw new ArgumentNullException(nameof(revokeConsentSecondaryViewModelFactory));
            Device = device ?? throw new ArgumentNullException(nameof(device));

            OptIn = optIn;
            ConsentState = optIn ? ConsentState.Granted: ConsentState.Unknown;

            CancelCommand = new AsyncCommand(KeepDataAsync);
            DeleteMyDataCommand = new AsyncCommand(DeleteData);

            LinkCommand = new RelayCommand(NavigateToLink);

            // The load starts here, so ConsentState must already be set above this line.
            LoadDataTask = new TaskAdapter(LoadDataAsync(), UiConstants.MiniumExecutionTimeShort);
        }

        private async Task LoadDataAsync()
        {
            // m_content stays null until this completes; both commands pass it into their
            // requests.
            m_content = await m_consentService.GetContentAsync(ConsentType, ConsentState);
            PageHeader = m_content.Headline;
            // The copy must hold at least four entries; fewer makes the indexing throw and the
            // load task fault.
            PrimaryContent = m_content.Content[0];
            SecondaryContent = m_content.Content[1];
            TertiaryContent = m_content.Content[2];
            QuarternaryContent = m_content.Content[3];
            // With exactly four entries, FifthContent stays null.
            if (m_content.Content.Length > 4)
            {
                FifthContent = m_content.Content[4];
            }
            
            CancelButtonText = m_content.PrimaryResponseText;
            DeleteDataButtonText = m_content.SecondaryResponseText;
            // First throws when Links is empty, which also faults the load.
            PrivacyButtonText = m_content.Links.First().Text;
        }

        private async Task KeepDataAsync(CancellationToken token)
        {
            if (OptIn)
            {
                var request = new SetConsentRequest(ConsentType.ConnectUpload, true, m_content, false);
                var response = await m_consentService.SetConsentAsync(request);
                // The dialog closes before the result is checked, so on failure the error modal
                // appears after this dialog is gone.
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
            else
            {
                // Without OptIn, this button sends nothing to the service.
                CancelDialog();
            }
        }

        private async Task DeleteData(CancellationToken token)
        {
            if (!OptIn)
            {
                CloseDialog();
                // The secondary dialog's result is discarded, and this dialog is already closed
                // when it opens.
                _ = m_navigationService.ShowModal(m_revokeConsentSecondaryViewModelFactory(Device));
                return;
            }

            // Revoking sends false together with the same copy that was displayed.
            var request = new SetConsentRequest(ConsentType.ConnectUpload, false, m_content, false);
            var response = await m_consentService.SetConsentAsync(request);

            if (response.Success)
            {
                CloseDialog();
            }
            else if (response.Response.StatusCode == System.Net.HttpStatusCode.NotAcceptable)
            {
                CancelDialog();
            }
            else
            {
                // Unlike KeepDataAsync, this path leaves the dialog open behind the error message.
                var error = MessageViewModel.CreateSingleOptionMessage(
                Resources.ServerUnavailableTitle,
                Resources.ServerUnavailableConsentBody,
                Resources.OkButton);

                m_navigationService.ShowModal(error);
            }
        }

        private void NavigateToLink()
        {
            // Until loading finishes, m_content is null, so TryStart receives null.
            m_linkProcess.TryStart(m_content?.Links?.First().Url);
        }
    }
}
