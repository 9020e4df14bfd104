/*
 * Tracks the install stage of one or more web-content operations. It feeds their statuses into a
 * progress aggregator and finishes once the service reports that the InstallDlc operations are
 * complete. The constructor validates its inputs, subscribes asynchronously to status messages,
 * and builds the aggregator for the target device. It then posts an info banner tagged with a
 * per-instance page tag, which NotificationFilters matches, and calls Start. RunAsync first
 * replays the current status of every token, then awaits completion of the InstallDlc tokens and a
 * minimum display time. Each status, whether from the query or from a message, passes through
 * ProcessOperationStatusAsync, which also forwards it to the base-class device-waiting handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Progress;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Subscription;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    /// <summary>
    /// The VM that contains all the info about the maps installation
    /// </summary>
    public class WebInstallProgressViewModel : AsyncCompletable, IUpdateProgressViewModel, INotificationConsumer, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A fresh GUID per instance, so the banner posted here and the filter exposed here pair
        /// only with each other.
        /// </summary>
        private readonly string m_pageTag = Guid.NewGuid().ToString();
        // Input
        private readonly List<OperationToken> m_tokens;
        private readonly IDlcService m_dlcService;
        private readonly ISubService m_subService;
        private readonly INavigationService m_navigationService;
        private readonly Func<bool, NotConnectedViewModel> m_notConnectedViewModelFactory;
        private int m_stepNumber;
        private int m_totalSteps;
        
        public string Title
        {
            get { return string.Format(Resources.StepTitleFormat, StepNumber, TotalSteps, Resources.WizardInstalling); }
        }

        public int StepNumber
        {
            get { return m_stepNumber; }
            set
            {
                Set(() => StepNumber, ref m_stepNumber, value);
                RaisePropertyChanged(() => Title);
            }
        }

        public int TotalSteps
        {
            get { return m_totalSteps; }
            set
            {
                Set(() => TotalSteps, ref m_totalSteps, value);
                RaisePropertyChanged(() => Title);
            }
        }

        public IProgressAggregator Progress { get; }

        public IEnumerable<NotificationFilter> NotificationFilters { get; }

        /// <summary>
        /// Creates an instance of WebInstallProgressViewModel
        /// </summary>
        /// <param name="tokens">An array of operation tokens</param>
        /// <param name="device">The device we're installing to</param>
        /// <param name="dlcService">An IDlcService instance</param>
        /// <param name="subService">An ISubService instance</param>
        /// <param name="estimationCalculator">An IOperationEstimationCalculator instance</param>
        /// <param name="notificationManager">A notification manager used to display error messages</param>
        /// <param name="navigationService">The navigation service</param>
        /// <param name="notConnectedViewModelFactory">The factory to create a not connected view</param>
        public WebInstallProgressViewModel(List<OperationToken> tokens, IClientDevice device, IDlcService dlcService, ISubService subService, IOperationEstimationCalculator estimationCalculator, INotificationManager notificationManager, INavigationService navigationService, Func<bool, NotConnectedViewModel> notConnectedViewModelFactory)
        {
            if (tokens == null)
            {
                throw new ArgumentNullException("tokens");
            }

            // Other token types are allowed, but their statuses are ignored. For example, with one
            // token of another type and one InstallDlc token, only the InstallDlc token is tracked
            // and awaited.
            if (!tokens.Any(x => x.Type == OperationType.InstallDlc))
            {
                throw new ArgumentException("tokens must contain at least one dlc task");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (dlcService == null)
            {
                throw new ArgumentNullException("dlcService");
            }

            if (subService == null)
            {
                throw new ArgumentNullException("subService");
            }

            if (estimationCalculator == null)
            {
                throw new ArgumentNullException("estimationCalculator");
            }

            if (notificationManager == null)
            {
                throw new ArgumentNullException("notificationManager");
            }

            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }

            if (notConnectedViewModelFactory == null)
            {
                throw new ArgumentNullException("notConnectedViewModelFactory");
            }

            m_dlcService = dlcService;
            m_subService = subService;
            m_tokens = tokens;
            m_navigationService = navigationService;
            m_notConnectedViewModelFactory = notConnectedViewModelFactory;

            // Subscribing before Start means messages sent while RunAsync runs reach the progress
            // aggregator.
            m_subService.SubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);

            Progress = new StandardProgressAggregator(estimationCalculator, device, false);

            // The filter uses the same page tag as the banner below, so this consumer receives
            // that banner.
            NotificationFilters = new[] { NotificationFilter.CreateFilter(m_pageTag) };
            NotificationBanner banner = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Info, Resources.LastStepNotification, m_pageTag, null, NotificationPriorityLevel.Normal);
            notificationManager.AddNotification(banner);

            Start();
        }

        public void Dispose()
        {
            // Without this, the subscription service keeps calling back into a disposed instance.
            m_subService.UnsubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
        }

        /// <summary>
        ///The Start operation that needs to return
        /// </summary>
        /// <param name="token">The cancel token <see cref="AsyncCompletable.RunAsync" /></param>
        /// <returns></returns>
        protected override async Task RunAsync(CancellationToken token)
        {
            // The timer starts first so it runs alongside the service calls; cancelling the token
            // makes the final await throw.
            Task minDelay = Task.Delay(UiConstants.MiniumExecutionTimeLong, token);

            // Current statuses are processed first, so progress shows the operations' present
            // state even if no new message arrives.
            await InitializeOperationStatusAsync();

            var request = new OperationsRequest()
            {
                Tokens = m_tokens.Where(x => x.Type == OperationType.InstallDlc).ToList()
            };

            var whenCompleteTask = m_dlcService.WhenCompleteAsync(request);
            // A null task skips the wait, and only the minimum delay remains before RunAsync
            // returns.
            if (whenCompleteTask != null)
            {
                await whenCompleteTask;
            }

            await minDelay;
        }

        private async Task OnOperationStatusMessageAsync(OperationStatusMessage message)
        {
            await ProcessOperationStatusAsync(message.OperationStatus);
        }

        private async Task InitializeOperationStatusAsync()
        {
            var getStatusRequest = new GetOperationStatusesRequest();
            // The request includes every token, not only InstallDlc ones; the others are filtered
            // out during processing.
            getStatusRequest.Tokens = m_tokens.ToList();

            var response = m_dlcService.GetOperationStatuses(getStatusRequest);
            var statuses = response.OperationStatuses;

            // Null statuses are skipped, and the rest are processed one at a time, each awaited
            // before the next.
            foreach (var status in statuses.Where(status => status != null))
            {
                await ProcessOperationStatusAsync(status);
            }
        }

        private async Task ProcessOperationStatusAsync(IOperationStatus status)
        {
            // A status counts only if it is of type InstallDlc and its token equals one of this
            // view model's tokens.
            if (status.Type != OperationType.InstallDlc || !m_tokens.Any(x => x == status.Token))
            {
                return;
            }

            OnWaitingForDeviceStatus(status, m_navigationService, m_notConnectedViewModelFactory);

            // A failed progress update is logged and swallowed, so one bad status does not break
            // message handling or the initial replay.
            try
            {
                await Progress.UpdateProgressAsync(status);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to update progress.");
            }
        }
    }
}
