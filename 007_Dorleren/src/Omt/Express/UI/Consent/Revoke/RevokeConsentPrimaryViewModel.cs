/*
 * Opens the revoke flow. On construction it asks the consent service for the current ConnectUpload
 * state and loads RevokeConsentPrompt copy for that state. It then spreads the header, four copy
 * texts, two button captions and the privacy link caption over bindable properties. Both buttons
 * open the opt-in/opt-out dialog, passing true for keep and false for delete, and this dialog
 * closes only when that modal returns true. The link command opens the first link's URL.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Consent;
using GalaSoft.MvvmLight.Command;
using Networking;

namespace Dorleren.Omt.Express.UI.Consent.Revoke
{
    /// <summary>
    /// First step of the revoke flow. It shows RevokeConsentPrompt copy picked by the current ConnectUpload consent and
    /// opens the opt-in or opt-out dialog.
    /// </summary>
    public class RevokeConsentPrimaryViewModel : DialogViewModelBase
    {
        private readonly ILinkProcess m_linkProcess;
        private readonly IConsentService m_consentService;
        private readonly INavigationService m_navigationService;
        private readonly CustomerGuid m_customerGuid;
        /// <summary>
        /// Takes the customer guid, the device and the OptIn flag; the guid and the device passed
        /// are the ones given to this constructor.
        /// </summary>
        private readonly Func<CustomerGuid, IClientDevice, bool, RevokeConsentOptInOptOutViewModel> m_revokeConsentOptInOptOutViewModelFactory;

        private string m_pageHeader;
        private string m_primaryContent;
        private string m_secondaryContent;
        private string m_tertiaryContent;
        private string m_quarternaryContent;
        private string m_cancelButtonText;
        private string m_deleteDataButtonText;
        private string m_privacyButtonText;

        private ConsentContent m_content;

        /// <summary>
        /// Synchronous commands: each handler acts on the bool that ShowModal returns.
        /// </summary>
        public RelayCommand CancelCommand { get; }

        public RelayCommand DeleteMyDataCommand { get; }

        public ICommand LinkCommand { get; }

        public TaskAdapter LoadDataTask { get; }

        public ConsentType ConsentType => ConsentType.RevokeConsentPrompt;

        public IClientDevice Device { get; }

        public string PageHeader
        {
            get => m_pageHeader;
            set => Set(ref m_pageHeader, value);
        }

        public string PrimaryContent
        {
            get => m_primaryContent;
            set => Set(ref m_primaryContent, value);
        }

        public string SecondaryContent
        {
            get => m_secondaryContent;
            set => Set(ref m_secondaryContent, value);
        }

        public string TertiaryContent
        {
            get => m_tertiaryContent;
            set => Set(ref m_tertiaryContent, value);
        }

        public string QuarternaryContent
        {
            get => m_quarternaryContent;
            set => Set(ref m_quarternaryContent, value);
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

        /// <summary>
        /// Filled by the load from the service rather than by the constructor, and it selects which
        /// prompt copy is fetched.
        /// </summary>
        public ConsentState ConsentState { get; set; }

        public RevokeConsentPrimaryViewModel(
            ILinkProcess linkProcess,
            IConsentService consentService,
            INavigationService navigationService,
            Func<CustomerGuid, IClientDevice, bool, RevokeConsentOptInOptOutViewModel> revokeConsentOptInOptOutViewModelFactory,
            CustomerGuid customerGuid,
            IClientDevice device)
        {
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_consentService = consentService ?? throw new ArgumentNullException(nameof(consentService));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_customerGuid = customerGuid ?? throw new ArgumentNullException(nameof(customerGuid));
            m_revokeConsentOptInOptOutViewModelFactory = revokeConsentOptInOptOutViewModelFactory ?? throw new ArgumentNullException(nameof(revokeConsentOptInOptOutViewModelFactory));
            Device = device ?? throw new ArgumentNullException(nameof(device));

            CancelCommand = new RelayCommand(KeepData);
            DeleteMyDataCommand = new RelayCommand(DeleteData);
            LinkCommand = new RelayCommand(NavigateToLink);

            LoadDataTask = new TaskAdapter(LoadDataAsync(), UiConstants.MiniumExecutionTimeShort);
        }

        private async Task LoadDataAsync()
        {
            // When the ConnectUpload consent state is unknown to the service (null), it counts as Granted
            // and that copy is loaded.
            ConsentState = await m_consentService.GetConsentAsync(ConsentType.ConnectUpload, false) ?? ConsentState.Granted;
            // The two calls run in sequence because the copy request needs the state read on the
            // previous line.
            m_content = await m_consentService.GetContentAsync(ConsentType, ConsentState);
            PageHeader = m_content.Headline;
            // Only the text of each entry is kept, and at least four entries are required; fewer
            // makes the indexing throw and the load task fault.
            PrimaryContent = m_content.Content[0].Copy;
            SecondaryContent = m_content.Content[1].Copy;
            TertiaryContent = m_content.Content[2].Copy;
            QuarternaryContent = m_content.Content[3].Copy;
            CancelButtonText = m_content.PrimaryResponseText;
            DeleteDataButtonText = m_content.SecondaryResponseText;
            // An empty Links list makes First throw, which faults the load.
            PrivacyButtonText = m_content.Links.First().Text;
        }

        private void KeepData()
        {
            // Keep opens the next step with OptIn true, so it loads Granted copy and sends a
            // grant; a false result leaves this dialog open.
            if (m_navigationService.ShowModal(m_revokeConsentOptInOptOutViewModelFactory(m_customerGuid, Device, true)))
            {
                CloseDialog();
            }
        }

        private void DeleteData()
        {
            // Delete passes OptIn false, so the next step shows Unknown-state copy and routes its
            // delete button to the secondary revoke dialog.
            if (m_navigationService.ShowModal(m_revokeConsentOptInOptOutViewModelFactory(m_customerGuid, Device, false)))
            {
                CloseDialog();
            }
        }

        private void NavigateToLink()
        {
            // Null is passed to TryStart until m_content has loaded.
            m_linkProcess.TryStart(m_content?.Links?.First().Url);
        }
    }
}
