using System;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Sso;

namespace Dorleren.Omt.Express.UI.Util
{
    /// <summary>
    /// The dialogs that answer the errors which several screens meet: an account whose sign-in
    /// has run out asks the user to sign in again; the other errors are explained in a message.
    /// </summary>
    public class ErrorDialogHelper : IErrorDialogHelper
    {
        private readonly INavigationService m_navigationService;
        private readonly Func<SsoConfig, ConnectSsoWidgetViewModel> m_ssoWidgetFactory;
        private readonly Func<SsoConfig, DISsoWidgetViewModel> m_diSsoWidgetFactory;

        public ErrorDialogHelper(
            INavigationService navigationService,
            Func<SsoConfig, ConnectSsoWidgetViewModel> ssoWidgetFactory,
            Func<SsoConfig, DISsoWidgetViewModel> diSsoWidgetFactory)
        {
            m_navigationService = navigationService;
            m_ssoWidgetFactory = ssoWidgetFactory;
            m_diSsoWidgetFactory = diSsoWidgetFactory;
        }

        /// <summary>True once the user has signed in again.</summary>
        public Task<bool> RequestNewOAuthCredentialsAsync() => Task.FromResult(SignIn(SsoConfig.SsoInstructions.SignInToContinue));

        public bool RequestNewDIOAuthCredentials()
        {
            var widget = m_diSsoWidgetFactory(new SsoConfig(SsoConfig.SsoState.None, SsoConfig.SsoClient.ExpressConnect, SsoConfig.SsoInstructions.SignInToContinue));
            return m_navigationService.ShowModal(widget, true, ModalType.Generic);
        }

        /// <summary>Explains that the device tracks activity for the account; true when the user goes on.</summary>
        public Task<bool> HandleActiveTrackerErrorAsync() =>
            Task.FromResult(m_navigationService.ShowModal(MessageViewModel.CreateMultiOptionMessage(Resources.ActivityTrackingHeader, Resources.ActivityTrackingBody, Resources.Continue, Resources.Cancel)));

        public Task<bool> RequestOAuthCredentialsForWifiAsync() => Task.FromResult(SignIn(SsoConfig.SsoInstructions.None));

        /// <summary>Asks the user to put the device in pairing mode; true when the user goes on.</summary>
        public bool HandleAntAuthenticationError() =>
            m_navigationService.ShowModal(MessageViewModel.CreateMultiOptionMessage(Resources.PairingRequiredTitle, Resources.PairingRequiredEnablePairing, Resources.TryAgain, Resources.Cancel));

        public void HandleComputerTimeError() =>
            m_navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(Resources.GenericErrorTitle, Resources.GenericErrorMessage, Resources.Continue));

        private bool SignIn(SsoConfig.SsoInstructions instructions)
        {
            var widget = m_ssoWidgetFactory(new SsoConfig(SsoConfig.SsoState.None, SsoConfig.SsoClient.ExpressConnect, instructions));
            return m_navigationService.ShowModal(widget, true, ModalType.Generic)?.IsComplete ?? false;
        }
    }
}
