/*
 * Blocks the app with a progress page while a device's map update operations run. The constructor
 * checks its dependencies, posts an info banner tagged for this page, builds the step title, and
 * creates a progress aggregator that it also hands to the task bar. It then subscribes to
 * operation status messages and calls Start. OnRunAsync loads the current statuses, requests a
 * result for every map token at once and awaits them. Statuses from the initial load and from
 * later messages both go through ProcessOperationStatusAsync, which feeds the shared aggregator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Progress;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using NLog;

namespace Dorleren.Omt.Express.UI.Updates.Golf
{
    /// <summary>
    /// Represents the UI that will block access to the application while a sync poses could be effected by a golf update.
    /// </summary>
    public class GolfUpdateViewModel : AsyncCompletable<UpdateData>, IUpdateProgressViewModel, INotificationConsumer, IDisposable
    {
        private readonly IClientDevice m_device;
        private readonly IOperationService m_operationService;
        private readonly IUpdateService m_updateService;
        private readonly ISubService m_subService;
        private readonly INavigationService m_navigationService;
        private readonly ITaskBarInfo m_taskBarInfo;
        private readonly Func<bool, NotConnectedViewModel> m_notConnectedViewModelFactory;
        private readonly UpdateConfig m_config;
        private readonly string m_title;
        /// <summary>
        /// Unique per instance, so the banner added in the constructor and the filter returned by
        /// NotificationFilters carry the same tag.
        /// </summary>
        private readonly string m_pageTag = Guid.NewGuid().ToString();
        
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private IProgressAggregator m_progress;

        public string Title => m_title;

        public IProgressAggregator Progress
        {
            get => m_progress;
            private set => Set(() => Progress, ref m_progress, value);
        }

        public IEnumerable<NotificationFilter> NotificationFilters => new[] { NotificationFilter.CreateFilter(m_pageTag) };

        public GolfUpdateViewModel(
            IClientDevice device, 
            IOperationService operationService, 
            IUpdateService updateService, 
            ISubService subService, 
            IOperationEstimationCalculator estimationCalculator, 
            INotificationManager notificationManager, 
            UpdateConfig config, 
            INavigationService navigationService,
            ITaskBarInfo taskBarInfo,
            Func<bool, NotConnectedViewModel> notConnectedViewModelFactory)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (operationService == null) throw new ArgumentNullException(nameof(operationService));
            if (updateService == null) throw new ArgumentNullException(nameof(updateService));
            if (subService == null) throw new ArgumentNullException(nameof(subService));
            if (estimationCalculator == null) throw new ArgumentNullException(nameof(estimationCalculator));
            if (notificationManager == null) throw new ArgumentNullException(nameof(notificationManager));
            if (config == null) throw new ArgumentNullException(nameof(config));
            // All returns true for an empty sequence, so a config with no tokens at all also fails
            // this check.
            if (config.Tokens.All(x => x.Type != OperationType.DeviceMapUpdate)) throw new ArgumentException("config must contain at least one map token");
            if (navigationService == null) throw new ArgumentNullException(nameof(navigationService));
            if (taskBarInfo == null) throw new ArgumentNullException(nameof(taskBarInfo));
            if (notConnectedViewModelFactory == null) throw new ArgumentNullException(nameof(notConnectedViewModelFactory));

            m_config = config;
            m_device = device;
            m_operationService = operationService;
            m_updateService = updateService;
            m_subService = subService;
            m_navigationService = navigationService;
            m_taskBarInfo = taskBarInfo;
            m_notConnectedViewModelFactory = notConnectedViewModelFactory;

            var notification = NotificationBanner.CreateNotification(
                NotificationType.WorkStatus,
                NotificationDisplayType.Info,
                Resources.LastStepNotification,
                m_pageTag);
            notificationManager.AddNotification(notification);

            // CurrentStepGroup is shifted by one for display: CurrentStepGroup 1 with
            // TotalStepGroups 3 passes 2 and 3 as the first two format arguments.
            m_title = string.Format(Resources.StepTitleFormat, config.CurrentStepGroup + 1, config.TotalStepGroups, Resources.UpdatingCourses);

            Progress = new StandardProgressAggregator(estimationCalculator, m_device, false);

            m_subService.SubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);

            // The task bar is given the same aggregator that the page shows, so both read one
            // progress source.
            m_taskBarInfo.SetProgressSource(Progress);

            // Called last, after Progress exists and the subscription is in place, because status
            // handling writes to Progress.
            Start();
        }

        public void Dispose()
        {
            m_subService.UnsubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
        }

        protected override async Task<UpdateData> OnRunAsync(CancellationToken token)
        {
            // The delay starts before any work so it runs alongside the map requests; the result
            // is returned no earlier than this minimum time. If the token is cancelled, awaiting
            // it throws.
            var minTime = Task.Delay(UiConstants.MiniumExecutionTimeLong, token);

            // Seeds progress from the statuses that already exist before any new map request is
            // made.
            await InitializeOperationStatusAsync();

            var mapTokens = m_config.Tokens.Where(x => x.Type == OperationType.DeviceMapUpdate).ToList();
            var mapTasks = new List<Task<UpdateMapResponse>>();

            foreach (var mapToken in mapTokens)
            {
                var request = new OperationRequest { Token = mapToken };
                // Each request starts immediately, so all map requests run at the same time.
                mapTasks.Add(m_operationService.GetMapUpdateResultAsync(request));
            }

            // This has the odd property of calling all the map maintenance steps in parallel, but waiting for one to 
            // finish before dealing with the next.
            while (mapTasks.Count > 0)
            {
                var finishedTask = await Task.WhenAny(mapTasks);
                // Awaiting the finished task rethrows its exception, which leaves the loop with
                // the other tasks still unawaited; the responses themselves are not used.
                await finishedTask;
                mapTasks.Remove(finishedTask);
            }

            await minTime;
            // The returned data is a new empty instance and carries nothing from the map
            // responses.
            return new UpdateData();
        }

        private async Task OnOperationStatusMessageAsync(OperationStatusMessage message)
        {
            var status = message.OperationStatus;
            try
            {
                await ProcessOperationStatusAsync(status);
            }
            catch (Exception ex)
            {
                // The exception is logged as a warning and not rethrown, so a failing message does
                // not reach the subscription service.
                Logger.Warn(ex, "Failed to update progress.");
            }
        }

        private async Task InitializeOperationStatusAsync()
        {
            var request = new GetOperationStatusesRequest { Tokens = m_config.Tokens.ToList() };
            // This call is synchronous; its result is walked in order, and null entries are
            // skipped.
            var response = m_operationService.GetOperationStatuses(request);

            foreach (var status in response.OperationStatuses)
            {
                if (status != null)
                {
                    await ProcessOperationStatusAsync(status);
                }
            }
        }

        private async Task ProcessOperationStatusAsync(IOperationStatus status)
        {
            // Statuses from other devices or of other operation types are dropped, whether they
            // come from the initial load or from a message.
            if (status.Token.ClientId != m_device.UnitId.ToString()) return;
            if (status.Type != OperationType.DeviceMapUpdate) return;

            OnWaitingForDeviceStatus(status, m_navigationService, m_notConnectedViewModelFactory);

            await Progress.UpdateProgressAsync(status);
        }
    }
}
