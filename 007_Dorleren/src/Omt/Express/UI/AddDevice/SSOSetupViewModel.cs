using System;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Express.Wizard;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Add-device step that signs in to the fitness account in the Connect sign-in widget, which
    /// registers the new device. Account lets the user create an account; Profile only signs in.
    /// A completed sign-in leaves its user data, Wi-Fi data and credentials on the pending item,
    /// where the profile and Wi-Fi steps read them.
    /// </summary>
    public class SSOSetupViewModel : Completable<bool>
    {
        public enum SetupType
        {
            Account,
            Profile
        }

        private readonly PendingItem m_pendingItem;

        public SetupType Type { get; }

        public ConnectSsoWidgetViewModel SsoWidget { get; }

        public SSOSetupViewModel(SetupType setupType, PendingItem pendingItem, Func<SsoConfig, ConnectSsoWidgetViewModel> ssoWidgetFactory)
        {
            if (ssoWidgetFactory == null)
            {
                throw new ArgumentNullException(nameof(ssoWidgetFactory));
            }

            m_pendingItem = pendingItem ?? throw new ArgumentNullException(nameof(pendingItem));
            Type = setupType;

            var state = setupType == SetupType.Account ? SsoConfig.SsoState.CanCreateAccount : SsoConfig.SsoState.None;
            SsoWidget = ssoWidgetFactory(new SsoConfig(state, SsoConfig.SsoClient.ExpressConnect));
            SsoWidget.RequestClose += OnSsoWidgetClosed;
        }

        private void OnSsoWidgetClosed(object sender, RequestCloseEventArgs e)
        {
            SsoWidget.RequestClose -= OnSsoWidgetClosed;

            var result = SsoWidget.Result;
            if (!e.DialogResult || result == null || !result.IsComplete)
            {
                OnCanceled();
                return;
            }

            m_pendingItem.ConnectUserData = result.UserData;
            m_pendingItem.WifiData = result.WifiData ?? m_pendingItem.WifiData;
            m_pendingItem.WifiOAuth = result.WifiOAuth;
            m_pendingItem.ShortName = result.ShortName;
            OnCompleted(true);
        }
    }
}
