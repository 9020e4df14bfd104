/*
 * View model for a dialog that asks for the account password before requesting deletion of the
 * user's data. The constructor starts LoadDataAsync, which reads the stored consent state, fetches
 * the dialog content and fills every text property from it. DeleteMyDataCommand runs
 * DeleteDataAsync, which verifies the password, sends a consent request carrying the auth token
 * and the loaded content, and shows a modal for each outcome. The loaded content is shared by
 * loading, deletion and the link command. PasswordState drives the computed PasswordErrorText.
 * IsProcessing is true from construction until loading ends and again while a deletion runs.
 */
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Consent;
using Networking;
using Networking.ITServices;
using Networking.ITServices.Dto;
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Consent.Revoke
{
    /// <summary>
    /// Dialog confirming the data deletion (RevokeConsentDeletePrompt): the user must confirm their account password
    /// before the server is asked to delete the data.
    /// </summary>
    public class RevokeConsentSecondaryViewModel : DialogViewModelBase
    {
        private readonly ILinkProcess m_linkProcess;
        private readonly IConsentService m_consentService;
        private readonly IClientDevice m_device;
        private readonly INotificationManager m_notifManager;
        private readonly INavigationService m_navService;
        private readonly IAccountProcessService _accountProcessService;

        private string m_pageHeader;
        private ConsentCopy m_primaryContent;
        private ConsentCopy m_secondaryContent;
        private string m_tertiaryContent;
        private string m_cancelButtonText;
        private string m_deleteDataButtonText;
        private string m_forgotPasswordButtonText;
        private bool m_showPasswordError;
        /// <summary>
        /// Set by LoadDataAsync. NavigateToLink reads its first link and DeleteDataAsync sends it
        /// back in the consent request, so both depend on the load having finished.
        /// </summary>
        private ConsentContent m_content;
        private string m_password;
        private string m_passwordErrorText;
        private bool m_isChecked;
        private bool m_isProcessing;
        /// <summary>
        /// Starts as Valid so no error shows before the user acts; inside this class only the
        /// Password setter, LoadDataAsync and DeleteDataAsync change it.
        /// </summary>
        private PasswordState m_passwordState;

        public RelayCommand CancelCommand { get; }

        public IAsyncCommand DeleteMyDataCommand { get; }

        public ICommand LinkCommand { get; }

        public TaskAdapter LoadDataTask { get; }

        public ConsentType ConsentType => ConsentType.RevokeConsentDeletePrompt;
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

        public string TertiaryContent
        {
            get => m_tertiaryContent;
            set => Set(ref m_tertiaryContent, value);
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

        public string ForgotPasswordButtonText
        {
            get => m_forgotPasswordButtonText;
            set => Set(ref m_forgotPasswordButtonText, value);
        }

        public ConsentState ConsentState { get; set; }

        public bool ShowPasswordError
        {
            get => m_showPasswordError;
            set => Set(ref m_showPasswordError, value);
        }

        public string Password
        {
            get => m_password;
            // An empty value keeps an existing Invalid state; otherwise empty becomes Empty and
            // non-empty becomes Valid. Example: after a failed check the state is Invalid and ""
            // leaves it Invalid, typing "a" makes it Valid, and deleting back to "" makes it
            // Empty.
            set
            {
                m_password = value;

                // preserve invalid password state; clear on keystroke
                if ((m_passwordState != PasswordState.Invalid) || !String.IsNullOrEmpty(m_password))
                {
                    PasswordState = String.IsNullOrEmpty(m_password) ? PasswordState.Empty : PasswordState.Valid;
                }
                RaisePropertyChanged(() => Password);
            }
        }

        public PasswordState PasswordState
        {
            get => m_passwordState;
            set
            {
                // Raising PasswordErrorText here is what refreshes the shown error, because that
                // getter is computed from this state.
                if (m_passwordState != value)
                {
                    m_passwordState = value;
                    RaisePropertyChanged(() => PasswordState);
                    RaisePropertyChanged(() => PasswordErrorText);
                }
            }
        }

        public string PasswordErrorText
        {
            get
            {
                switch(PasswordState)
                {
                    case PasswordState.Empty:
                        return Resources.WifiPassError_CannotBeEmpty;
                    case PasswordState.Invalid:
                        return Resources.InvalidPasswordError;
                    default:
                        return string.Empty;
                }
            }
            set => Set(ref m_passwordErrorText, value);
        }

        public bool IsChecked
        {
            get => m_isChecked;
            set => Set(ref m_isChecked, value);
        }

        public bool IsProcessing
        {
            get => m_isProcessing;
            set => Set(ref m_isProcessing, value);
        }

        public RevokeConsentSecondaryViewModel(ILinkProcess linkProcess, IConsentService consentService, INavigationService navService, INotificationManager notifManager, IAccountProcessService accountProcessService, IClientDevice device)
        {
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_consentService = consentService ?? throw new ArgumentNullException(nameof(consentService));
            m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_notifManager = notifManager ?? throw new ArgumentNullException(nameof(notifManager));
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            _accountProcessService = accountProcessService;

            m_password = string.Empty;
            m_passwordState = PasswordState.Valid;
            m_isChecked = false;
            // Stays true until LoadDataAsync completes, which covers the time before any content
            // is available.
            m_isProcessing = true;
            CancelCommand = new RelayCommand(CancelDialog);
            DeleteMyDataCommand = new AsyncCommand(DeleteDataAsync);
            LinkCommand = new RelayCommand(NavigateToLink);
            // Loading begins during construction and is wrapped with a minimum execution time
            // taken from UiConstants.
            LoadDataTask = new TaskAdapter(LoadDataAsync(), UiConstants.MiniumExecutionTimeShort);
        }

        private async Task LoadDataAsync()
        {
            // The stored state is read for the ConnectUpload consent type, while the content below is
            // fetched for RevokeConsentDeletePrompt; a null stored value counts as Off.
            ConsentState = (await m_consentService.GetConsentAsync(ConsentType.ConnectUpload)) ?? ConsentState.Revoked;
            m_content = await m_consentService.GetContentAsync(ConsentType, ConsentState);

            PageHeader = m_content.Headline;
            // Needs at least two Content entries and at least one link; with fewer, First() or the
            // indexer throws, and IsProcessing is not cleared by this method.
            PrimaryContent = m_content.Content.First();
            SecondaryContent = m_content.Content[1];
            // The device's RegistrationTo value is inserted into the resource format string.
            TertiaryContent = String.Format(Resources.DeleteMyDataEmailBody, m_device.RegistrationTo);
            CancelButtonText = m_content.SecondaryResponseText;
            DeleteDataButtonText = m_content.PrimaryResponseText;
            ForgotPasswordButtonText = m_content.Links.First().Text;

            // Resets the error state so the dialog opens with no password message.
            PasswordState = PasswordState.Valid;
            IsProcessing = false;
        }

        private async Task DeleteDataAsync(CancellationToken token)
        {
            // An empty password is rejected locally: the server is not contacted, and IsProcessing
            // is not touched because this return comes before the try block.
            if (String.IsNullOrEmpty(m_password))
            {
                PasswordState = PasswordState.Empty;
                return;
            }

            try
            {
                IsProcessing = true;

                // A null or empty token is how a wrong password is detected here; a non-empty
                // token authorizes the deletion request below.
                var authToken = await _accountProcessService.CheckPasswordAsync(m_password);
                if (!string.IsNullOrEmpty(authToken))
                {
                    // The content loaded earlier is sent together with the auth token, so
                    // m_content must already have been set by LoadDataAsync.
                    var coReq = new SetConsentRequest(ConsentType.RevokeConsentDeletePrompt, false, m_content, true, authToken);
                    var coResp = await m_consentService.SetConsentAsync(coReq);
                    // don't check offline mode only as other non-2xx response could still be due to network
                    if (coResp.Response.IsSuccessStatusCode)
                    {
                        // On success the modal is shown, the warning banner for this device's
                        // UnitId is added, and the dialog is closed, in that order.
                        var banner = NotificationBanner.CreateDeviceNotification(NotificationType.WorkStatus, NotificationDisplayType.Warning, Resources.DataDeletedBanner, m_device.UnitId);
                        var msg = MessageViewModel.CreateSingleOptionMessage(Resources.DataBeingDeletedTitle, Resources.DataBeingDeletedBody, Resources.OkButton);
                        m_navService.ShowModal(msg);
                        m_notifManager.AddNotification(banner);
                        CloseDialog();
                    }
                    else
                    {
                        // HTTP 406 NotAcceptable is treated as a password problem and asks the
                        // user to re-enter it; every other failing status gets the generic server
                        // error.
                        if (coResp.Response.StatusCode.Equals(HttpStatusCode.NotAcceptable))
                        {
                            var msg = MessageViewModel.CreateSingleOptionMessage(Resources.ReenterPasswordTitle, Resources.ReenterPasswordBody, Resources.OkButton);
                            m_navService.ShowModal(msg);
                        }
                        else
                        {
                            var msg = MessageViewModel.CreateSingleOptionMessage(Resources.ServerErrorTitle, Resources.ServerErrorBody, Resources.OkButton);
                            m_navService.ShowModal(msg);
                        }
                    }
                }
                else
                {
                    // Invalid is set before the password is cleared so that the Password setter
                    // keeps Invalid instead of switching to Empty, which leaves the
                    // invalid-password message visible.
                    PasswordState = PasswordState.Invalid;
                    Password = string.Empty;
                }
            }
            catch (RestRequestException re)
            {
                if (re.Response.StatusCode.Equals(HttpStatusCode.NotAcceptable))
                {
                    var msg = MessageViewModel.CreateSingleOptionMessage(Resources.ReenterPasswordTitle, Resources.ReenterPasswordBody, Resources.OkButton);
                    m_navService.ShowModal(msg);
                }
                else
                {
                    var msg = MessageViewModel.CreateSingleOptionMessage(Resources.ServerErrorTitle, Resources.ServerErrorBody, Resources.OkButton);
                    m_navService.ShowModal(msg);
                }
            }
            catch (Exception)
            {
                var msg = MessageViewModel.CreateSingleOptionMessage(Resources.ServerErrorTitle, Resources.ServerErrorBody, Resources.OkButton);
                m_navService.ShowModal(msg);
            }
            finally
            {
                // Runs on every path after the empty-password return, including after CloseDialog
                // on success.
                IsProcessing = false;
            }
        }

        private void NavigateToLink()
        {
            // Opens the URL of the first link, the same link whose text labels the forgot-password
            // button.
            m_linkProcess.TryStart(m_content.Links.First().Url);
        }
    }
}
