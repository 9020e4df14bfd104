using System;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Wizard;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Add-device step that signs in to the fitness account in the sign-in widget, which then
    /// registers the new device. Account lets the user create an account; Profile only signs in.
    /// </summary>
    public class SSOSetupViewModel : Completable<bool>
    {
        public enum SetupType
        {
            Account,
            Profile
        }

        public SetupType Type { get; }

        public SSOWidgetViewModel SsoWidget { get; }

        /// <param name="setupType">Which sign-in this step is.</param>
        /// <param name="device">The pending device, which the widget registers.</param>
        /// <param name="ssoWidgetFactory">Makes the widget for that device.</param>
        public SSOSetupViewModel(SetupType setupType, IClientDevice device, Func<IClientDevice, SSOWidgetViewModel> ssoWidgetFactory)
        {
            if (ssoWidgetFactory == null)
            {
                throw new ArgumentNullException(nameof(ssoWidgetFactory));
            }

            Type = setupType;
            SsoWidget = ssoWidgetFactory(device ?? throw new ArgumentNullException(nameof(device)));
            SsoWidget.CanCreateAccount = setupType == SetupType.Account;
            SsoWidget.OnComplete += (sender, args) => OnCompleted(true);
            SsoWidget.OnCanceled += (sender, args) => OnCanceled();
        }
    }
}
