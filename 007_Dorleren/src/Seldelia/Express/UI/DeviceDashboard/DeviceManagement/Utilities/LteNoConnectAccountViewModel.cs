/*
 * Dialog view model that offers signing in through an SSO widget or cancelling. Cancel can store a
 * per-device flag, HasIgnoredLteNoConnectAccountPrompt, before it closes the dialog. Sign-in opens
 * the widget modally. Only when the login completes does it update the device in the repository,
 * enable auto sync and close. Every constructor dependency is required and throws
 * ArgumentNullException when null.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.Sync;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Service.Settings;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DeviceSettings = Dorleren.Omt.Service.Settings.DeviceSettings;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    public class LteNoConnectAccountViewModel : DialogViewModelBase
    {
        private readonly IClientDevice m_device;
        private readonly IDeviceRepository m_deviceRepository;
        private readonly INavigationService m_navigationService;
        private readonly Func<SsoConfig, ConnectSsoWidgetViewModel> m_ssoWidgetFactory;
        private readonly IClientSyncHelper m_syncHelper;

        public ICommand CancelCommand { get; }
        public bool DoNotShowAgain { get; set; }
        public ICommand SignInCommand { get; }

        public LteNoConnectAccountViewModel(IClientDevice device,
                                            INavigationService navService,
                                            IClientSyncHelper syncHelper,
                                            IDeviceRepository deviceRepo,
                                            Func<SsoConfig, ConnectSsoWidgetViewModel> ssoWidgetFactory)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_navigationService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_syncHelper = syncHelper ?? throw new ArgumentNullException(nameof(syncHelper));
            m_deviceRepository = deviceRepo ?? throw new ArgumentNullException(nameof(deviceRepo));
            m_ssoWidgetFactory = ssoWidgetFactory ?? throw new ArgumentNullException(nameof(ssoWidgetFactory));

            CancelCommand = new AsyncCommand(CancelAsync);
            SignInCommand = new AsyncCommand(SignInAsync);
        }

        private async Task CancelAsync(CancellationToken token)
        {
            // DoNotShowAgain is read when Cancel runs; only when it is set are the device settings
            // fetched by unit id, the flag set and the settings saved before closing.
            if (DoNotShowAgain)
            {
                DeviceSettings deviceSettings = await SettingsManager.GetAsync<DeviceSettings>(m_device.UnitId);
                deviceSettings.HasIgnoredLteNoConnectAccountPrompt = true;
                await SettingsManager.SetAsync(deviceSettings);
            }

            CloseDialog();
        }

        private async Task SignInAsync(CancellationToken token)
        {
            // Asks for a widget in the state that allows creating an account, for the
            // ExpressConnect client and with no instructions.
            var ssoConfig = new SsoConfig(SsoConfig.SsoState.CanCreateAccount, SsoConfig.SsoClient.ExpressConnect, SsoConfig.SsoInstructions.None, 1, true, true);
            ConnectSsoWidgetViewModel ssoWidget = m_ssoWidgetFactory(ssoConfig);
            ConnectLoginResult loginResult = m_navigationService.ShowModal<ConnectLoginResult>(ssoWidget);
            // A null result, or one not marked complete, leaves the dialog open with nothing
            // changed.
            if (loginResult?.IsComplete ?? false)
            {
                // The device is updated in the repository before auto sync is enabled for it, and
                // the dialog closes only after both finish.
                await m_deviceRepository.UpdateDeviceAsync(m_device);
                await m_syncHelper.EnableAutoSyncAsync(m_device);
                CloseDialog();
            }
        }
    }
}
