/*
 * Shows and changes the account device upload consent in the device dashboard side pane. LoadAsync
 * reads the ConnectUpload consent first and queries AccountDeviceUpload only when ConnectUpload is
 * granted; otherwise it disables the entry and treats the consent as revoked. Setting Consented
 * starts a set request for AccountDeviceUpload and updates local state only if the service reports
 * success, or shows a server-unavailable modal if not. Consented is computed from ConsentState,
 * and ConsentState's setter raises no notification, so every code path that changes ConsentState
 * raises Consented by hand.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Consent;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Implements the IConsentDetail interface containing mutable properties for the side pane device consent status
    /// </summary>
    public class AccountDeviceUploadConsentDetail : ViewModelBase, IConsentDetail
    {
        #region Public Properties

        public string Body => Resources.DorlerenDeviceUploadDescription;

        public string Title => Resources.DorlerenDeviceUploadTitle;

        /// <summary>
        /// Changed only by LoadAsync and SetConsentAsync, and each of them raises Consented
        /// afterwards, because this setter does not notify.
        /// </summary>
        public ConsentState ConsentState { get; private set; }

        public bool IsEnabled
        {
            get { return m_isEnabled; }
            // Set raises PropertyChanged only when the value actually differs.
            set { Set(ref m_isEnabled, value); }
        }

        public bool Consented
        {
            get { return ConsentState == ConsentState.Granted; }
            // The request starts without being awaited, so the getter keeps returning the old
            // state until the service succeeds; after a failure it still returns the prior value.
            set { SetConsentAsync(value); }
        }

        public event Action ConsentRefreshRequested;

        #endregion

        #region Constructor

        public AccountDeviceUploadConsentDetail(
            IConsentService consentService, INavigationService navigationService, IClientDevice device)
        {
            m_consentService = consentService;
            m_navigationService = navigationService;
            m_device = device;
        }

        #endregion

        #region Public Methods

        public async Task LoadAsync(CancellationToken token)
        {
            // A null or any non-Granted ConnectUpload state compares unequal to Granted, so
            // IsEnabled becomes false.
            IsEnabled = await m_consentService.GetConsentAsync(ConsentType.ConnectUpload) == ConsentState.Granted;

            if (!IsEnabled)
            {
                // With ConnectUpload not granted, the device consent is shown as revoked without
                // querying AccountDeviceUpload at all.
                ConsentState = ConsentState.Revoked;
                RaisePropertyChanged(nameof(Consented));
                return;
            }

            // A null state from the service is shown as Revoked, so Consented reads false.
            ConsentState = await m_consentService.GetConsentAsync(ConsentType.AccountDeviceUpload) ?? ConsentState.Revoked;
            RaisePropertyChanged(nameof(Consented));
        }

        #endregion

        #region Private Methods

        private async Task SetConsentAsync(bool value)
        {
            // The request carries no consent content, only the type and the requested value.
            var request = new SetConsentRequest(ConsentType.AccountDeviceUpload, value, content: null);
            var response = await m_consentService.SetConsentAsync(request);

            if (response.Success)
            {
                ConsentState = value ? ConsentState.Granted : ConsentState.Revoked;
                RaisePropertyChanged(nameof(Consented));
            }
            else
            {
                // On failure ConsentState is left unchanged, so the UI snaps back to the previous
                // consent value.
                var errorModel = MessageViewModel.CreateSingleOptionMessage(
                    Resources.ServerUnavailableTitle,
                    Resources.ServerUnavailableConsentBody,
                    Resources.OkButton);

                m_navigationService.ShowModal(errorModel);
            }
        }

        #endregion

        #region Member Variables

        private readonly IConsentService m_consentService;
        private readonly INavigationService m_navigationService;
        private readonly IClientDevice m_device;
        private bool m_isEnabled;

        #endregion
    }
}
