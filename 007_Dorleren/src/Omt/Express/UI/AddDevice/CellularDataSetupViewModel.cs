/*
 * Add-device step for a device with cellular data. SignInCommand opens a sign-in dialog built by
 * the injected factory when the device holds no OAuth data. It then completes the step with
 * whether the device holds such data afterwards. SkipCommand completes with the current state and
 * shows no dialog.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Express.Wizard;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Add-device step for a device with cellular data: its cellular features need an account, so
    /// the user signs in here or skips. Completes with true once the device holds an account token.
    /// </summary>
    public class CellularDataSetupViewModel : Completable<bool>
    {
        private readonly IClientDevice m_device;
        private readonly INavigationService m_navigationService;
        private readonly Func<SsoConfig, ConnectSsoWidgetViewModel> m_ssoWidgetFactory;

        public string Header => Resources.LteNeedCredentialsHeader;

        public string Body => Resources.LteNeedCredentialsBody;

        /// <summary>
        /// Computed from the device on each read, so it reflects a sign-in made through the dialog.
        /// </summary>
        public bool HasAccount => m_device.OAuthData != null;

        public IAsyncCommand SignInCommand { get; }

        public ICommand SkipCommand { get; }

        public CellularDataSetupViewModel(IClientDevice device, INavigationService navigationService, Func<SsoConfig, ConnectSsoWidgetViewModel> ssoWidgetFactory)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_ssoWidgetFactory = ssoWidgetFactory ?? throw new ArgumentNullException(nameof(ssoWidgetFactory));

            SignInCommand = new AsyncCommand(SignInAsync);
            // Skipping on a device that is already signed in still completes with true.
            SkipCommand = new RelayCommand(() => OnCompleted(HasAccount));
        }

        private Task SignInAsync(CancellationToken token)
        {
            if (!HasAccount)
            {
                // The configuration allows the user to create an account and names the
                // ExpressConnect client.
                var ssoConfig = new SsoConfig(SsoConfig.SsoState.CanCreateAccount, SsoConfig.SsoClient.ExpressConnect, SsoConfig.SsoInstructions.None, 1, true, true);
                var loginResult = m_navigationService.ShowModal<ConnectLoginResult>(m_ssoWidgetFactory(ssoConfig));
                // A null result or an incomplete login leaves the step open, so the user can try
                // again or skip.
                if (loginResult?.IsComplete != true)
                {
                    return Task.CompletedTask;
                }
            }

            // HasAccount has no setter that raises a notification, so the change after the dialog
            // is announced here.
            RaisePropertyChanged(() => HasAccount);
            // Completes with false if the login completed but the device still holds no OAuth
            // data. A device that already had an account completes with true without a dialog.
            OnCompleted(HasAccount);
            return Task.CompletedTask;
        }
    }
}
