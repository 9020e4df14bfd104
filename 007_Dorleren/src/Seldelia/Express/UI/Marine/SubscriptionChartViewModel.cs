/*
 * Wraps one marine chart subscription for display. The constructor reads the chart's last download
 * date from per-customer account settings, builds the install and renew commands, and picks a
 * hover message. Install navigates to an intro view model that the injected factory builds for
 * this chart. Renew opens the account subscriptions web page, preferring an auto-login link from
 * the SSO service and falling back to the plain link. Expiry is checked against the local clock
 * each time IsNotExpired is read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Updates.Marine;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.Shared;
using GalaSoft.MvvmLight;
using Networking;
using Networking.OAuth;
using Networking.Omt.Dto.MarineSubscriptionService;
using NLog;

namespace Dorleren.Omt.Express.UI.Marine
{
    /// <summary>
    /// Presents chart information and updates operations.
    /// </summary>
    public class SubscriptionChartViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Backing field for LastInstallDate; stays null when the settings hold no date for this
        /// chart.
        /// </summary>
        private DateTime? _lastInstallDate;
        private readonly ILinkProcess _linkProcess;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Builds the intro view model for a chart, wrapped in Autofac's Owned so the receiver
        /// holds its lifetime scope.
        /// </summary>
        private readonly Func<Chart, Owned<MarineUpdateIntroViewModel>> _marineUpdateIntroVmFactory;
        private readonly ISsoRequests _ssoRequests;

        /// <summary>
        /// Creates a chart from the given list of subscriptions
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Chart list display requires a lot of dependencies")]
        public SubscriptionChartViewModel(
            CustomerGuid customerGuid,
            Chart chart,
            ILinkProcess linkProcess,
            INavigationService navigationService,
            Func<Chart, Owned<MarineUpdateIntroViewModel>> marineUpdateIntroVmFactory,
            ISsoRequests ssoRequests)
        {
            // The customer guid is used only to select whose account settings to read.
            var cust = customerGuid.Guid;
            Chart = chart;
            _linkProcess = linkProcess;
            _navigationService = navigationService;
            _marineUpdateIntroVmFactory = marineUpdateIntroVmFactory;
            _ssoRequests = ssoRequests;
            // Dates are keyed by the chart's ScrId; a chart with no entry keeps LastInstallDate
            // null.
            if (AccountSettings.Get(cust).MarineChartSubscriptionDownloadDates.TryGetValue(
                Chart.ScrId,
                out var lastInstallDate))
            {
                LastInstallDate = lastInstallDate;
            }

            // The install button is enabled only when CanInstall agrees, so expired charts and
            // accounts without a compatible device cannot start an install.
            InstallCommand = new AsyncCommand(InstallAsync, CanInstall);
            RenewCommand = new AsyncCommand(RenewAsync, null);
            // The missing-device message takes priority over expiry: an expired chart with a
            // registered device gets an empty string. The message is computed once here, so it
            // does not change if the chart expires while the view is open.
            ToolTipMessage = !Chart.CompatibleDeviceRegistered
                ? Resources.NoCompatibleDevicesOnAccount
                : IsNotExpired
                    ? Resources.Download
                    : string.Empty;
        }

        /// <summary>
        /// Creates chart view model instances.
        /// </summary>
        public delegate SubscriptionChartViewModel Factory(Chart chart);

        /// <summary>
        /// Gets the chart.
        /// </summary>
        public Chart Chart { get; }

        /// <summary>
        /// Gets command used to start install process for the chart.
        /// </summary>
        public ICommand InstallCommand { get; }

        /// <summary>
        /// Gets the command used to launch subscription service to renew expired subscriptions.
        /// </summary>
        public ICommand RenewCommand { get; }

        /// <summary>
        /// Gets a message to show when hovering over the install button.
        /// </summary>
        public string ToolTipMessage { get; }

        /// <summary>
        /// Gets or sets the last time this chart has been installed.
        /// </summary>
        public DateTime? LastInstallDate
        {
            get => _lastInstallDate;
            // MvvmLight's Set raises PropertyChanged only when the value actually differs.
            set => Set(ref _lastInstallDate, value);
        }

        /// <summary>
        /// A chart whose expiration equals the current local time counts as expired.
        /// </summary>
        public bool IsNotExpired => Chart.SubscriptionExpirationDate > DateTime.Now;

        private async Task InstallAsync(CancellationToken token)
        {
            _navigationService.Navigate(_marineUpdateIntroVmFactory(Chart), null);
        }

        private bool CanInstall(object parameter)
        {
            // Uses the same two conditions as the tooltip, so the button state and the message
            // agree.
            return IsNotExpired && Chart.CompatibleDeviceRegistered;
        }

        private async Task RenewAsync(CancellationToken token)
        {
            // Builds the culture-specific page from the base URL, e.g. the culture name "en-US"
            // followed by "/account/subscriptions".
            var subscriptionUrl =
                new Uri(new Uri(Overrides.DorlerenBaseUrl), System.Globalization.CultureInfo.CurrentCulture.Name + "/account/subscriptions");
            try
            {
                // On success the plain link is replaced by one that signs the user in
                // automatically.
                subscriptionUrl = await _ssoRequests.GetAutoLoginUrlAsync(subscriptionUrl.AbsoluteUri);
            }
            catch (Exception e)
            {
                // A failed SSO request is only logged, and the unauthenticated link is still
                // opened below.
                Logger.Warn(e, "Failed to get authenticated link.");
            }

            _linkProcess.TryStart(subscriptionUrl.AbsoluteUri, null);
        }
    }
}
