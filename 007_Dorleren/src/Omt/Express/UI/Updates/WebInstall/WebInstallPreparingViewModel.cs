/*
 * Waits for a single InstallDlc operation either to finish its preparation stage or to return its
 * result. The constructor subscribes to operation status messages and then calls Start. Statuses
 * arrive both from that subscription and from a one-time query at the start of RunAsync, and both
 * go through ProcessOperationStatus. That method ignores other operations, hands each matching
 * status to the base-class device-waiting handler, and completes an internal task once preparation
 * is complete. RunAsync finishes when that task or the service's result call finishes first, but
 * not before a minimum delay. Dispose removes the subscription.
 */
using Dorleren.Omt.Express.UI.Util;
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Express.Progress;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Subscription;

namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    /// <summary>
    /// Used to determine what to do before we start updating the maps
    /// </summary>
    public class WebInstallPreparingViewModel : AsyncCompletable, IPreparingUpdateViewModel, IDisposable
    {
        private readonly OperationToken m_token;
        private readonly IDlcService m_dlcService;
        private readonly ISubService m_subService;
        private readonly INavigationService m_navigationService;
        private readonly Func<bool, NotConnectedViewModel> m_notConnectedViewModelFactory;
        private int m_stepNumber;
        private int m_totalSteps;
        /// <summary>
        /// Completed by ProcessOperationStatus; TrySetResult is used so that repeated "complete"
        /// statuses, from the query and from messages, do not throw.
        /// </summary>
        private readonly TaskCompletionSource<bool> m_preparingTask = new TaskCompletionSource<bool>();

        public string Title
        {
            get { return string.Format(Resources.StepTitleFormat, StepNumber, TotalSteps, Resources.PreparingDevice); }
        }

        public string SpinnerText
        {
            get { return Resources.WaitAMoment; }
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

        public InstallDlcResponse InstallDlcResponse { get; private set; }

        /// <summary>
        /// Creates an instance of the WebInstallPreparingViewModel
        /// </summary>
        /// <param name="token">An download token</param>
        /// <param name="dlcService">An IDlcService instance</param>
        /// <param name="subService">An ISubService instance</param>
        /// <param name="navigationService">The navigation service</param>
        /// <param name="notConnectedViewModelFactory">The factory to create a not connected view model</param>
        public WebInstallPreparingViewModel(OperationToken token, IDlcService dlcService, ISubService subService, INavigationService navigationService, Func<bool, NotConnectedViewModel> notConnectedViewModelFactory)
        {
            // Only InstallDlc tokens are accepted, because ProcessOperationStatus ignores statuses
            // of any other type.
            if (token.Type != OperationType.InstallDlc)
            {
                throw new ArgumentException("The token must be of type InstallDlc");
            }

            if (dlcService == null)
            {
                throw new ArgumentNullException("dlcService");
            }

            if (subService == null)
            {
                throw new ArgumentNullException("subService");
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
            m_token = token;
            m_navigationService = navigationService;
            m_notConnectedViewModelFactory = notConnectedViewModelFactory;

            // Subscribing before Start means status messages sent while the run is in progress are
            // not missed.
            m_subService.Subscribe<OperationStatusMessage>(OnOperationStatusMessage);
            Start();
        }

        public void Dispose()
        {
            // Without this, the subscription service keeps calling back into a disposed instance.
            m_subService.Unsubscribe<OperationStatusMessage>(OnOperationStatusMessage);
        }

        /// <summary>
        /// The Preparing operation
        /// </summary>
        /// <param name="token">The cancel token <see cref="AsyncCompletable.RunAsync" /></param>
        /// <returns></returns>
        protected override async Task RunAsync(CancellationToken token)
        {
            // The timer starts first so it runs alongside the service calls instead of after them;
            // cancelling the token makes the later await throw.
            Task minDelay = Task.Delay(UiConstants.MiniumExecutionTimeLong, token);

            // Picks up statuses that were sent before the subscription existed, such as a
            // preparation that had already completed.
            InitializeOperationStatus();

            var dlcTask = m_dlcService.GetInstallDlcResultAsync(new OperationRequest
            {
                Token = m_token
            });

            var completedTask = await Task.WhenAny(m_preparingTask.Task, dlcTask);
            await minDelay; // wait a bit so that cartography has time to set is progress
            // The response is stored only when the result call finished first; if preparation
            // completed first, InstallDlcResponse stays null.
            if (completedTask == dlcTask)
            {
                InstallDlcResponse = await dlcTask;
            }
        }

        private void OnOperationStatusMessage(OperationStatusMessage message)
        {
            ProcessOperationStatus(message.OperationStatus);
        }

        private void InitializeOperationStatus()
        {
            var getStatusRequest = new GetOperationStatusesRequest();

            // Asks for the status of this view model's single token only.
            getStatusRequest.Tokens = new System.Collections.Generic.List<OperationToken>() { m_token };

            var response = m_dlcService.GetOperationStatuses(getStatusRequest);

            foreach (var status in response.OperationStatuses)
            {
                // Null entries in the response are skipped.
                if (status == null)
                {
                    continue;
                }

                ProcessOperationStatus(status);
            }
        }

        private void ProcessOperationStatus(IOperationStatus status)
        {
            // Statuses of another type, or for another token, belong to other operations and are
            // dropped.
            if (status.Type != OperationType.InstallDlc || m_token != status.Token)
            {
                return;
            }

            // Every matching status, complete or not, goes to the base-class handler together with
            // the navigation service and the not-connected factory.
            OnWaitingForDeviceStatus(status, m_navigationService, m_notConnectedViewModelFactory);

            // Only a status that reports preparation complete releases the wait in RunAsync.
            if (status.PreparationComplete)
            {
                m_preparingTask.TrySetResult(true);
            }
        }
    }
}
