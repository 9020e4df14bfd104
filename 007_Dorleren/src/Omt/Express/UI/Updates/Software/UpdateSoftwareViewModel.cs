/*
 * Drives the software-update wizard step. The constructor validates its dependencies, builds a
 * title, subscribes to operation status messages, posts a page-tagged banner, hooks the progress
 * aggregator to the taskbar and starts the async run. OnRunAsync seeds progress from the current
 * statuses, attempts an automotive backup if one is configured, checks the important software
 * result, then waits for every software or sync operation together with a minimum display delay.
 * Subscribed messages and the initial seed both pass through ProcessOperationStatusAsync, which
 * filters by device and operation type before updating progress. Dispose drops the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Progress;
using Dorleren.Omt.Express.UI.Controls;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update;
using NLog;
using Resources = Dorleren.Omt.Express.Properties.Resources;

namespace Dorleren.Omt.Express.UI.Updates.Software
{
    public class UpdateSoftwareViewModel : AsyncCompletable<UpdateData>, IUpdateProgressViewModel, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IClientDevice _device;
        private readonly ISubService _subService;
        private readonly IUpdateService _updateService;
        private readonly UpdateConfig _config;
        private readonly INavigationService _navigationService;
        private readonly Func<bool, NotConnectedViewModel> _notConnectedViewModelFactory;
        private readonly IOperationService _operationService;

        private readonly string _title;
        private readonly StandardProgressAggregator _progress;
        private readonly ITaskBarInfo _taskBarInfo;
        /// <summary>
        /// A fresh GUID per instance, so banners posted here match only this instance's
        /// NotificationFilters.
        /// </summary>
        private readonly string _pageTag = Guid.NewGuid().ToString();


        /// <summary>
        /// Gets the title
        /// </summary>
        public string Title => _title;

        /// <summary>
        /// Gets the progress
        /// </summary>
        public IProgressAggregator Progress => _progress;

        /// <summary>
        /// gets the lists of notification filters
        /// </summary>
        public IEnumerable<NotificationFilter> NotificationFilters => new[]
        {
            NotificationFilter.CreateFilter(_pageTag)
        };

        public UpdateSoftwareViewModel(
            IClientDevice device,
            IUpdateService updateService,
            ISubService subService,
            IOperationEstimationCalculator estimationCalculator,
            INotificationManager notificationManager,
            UpdateConfig config,
            INavigationService navigationService,
            Func<bool, NotConnectedViewModel> notConnectedViewModelFactory,
            IOperationService operationService,
            ITaskBarInfo taskBarInfo)
        {
            if (estimationCalculator == null)
            {
                throw new ArgumentNullException(nameof(estimationCalculator));
            }

            if (notificationManager == null)
            {
                throw new ArgumentNullException(nameof(notificationManager));
            }

            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            // Requires at least one software, required-software or language-pack token; a config
            // holding only sync or backup tokens is rejected.
            if (!config.Tokens.Any(x =>
                    x.Type == OperationType.SoftwareUpdate
                    || x.Type == OperationType.RequiredSoftwareUpdate
                    || x.Type == OperationType.LanguagePack))
            {
                throw new ArgumentException("config must contain at least one software or dlc update.");
            }


            _device = device ?? throw new ArgumentNullException(nameof(device));
            _updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
            _subService = subService ?? throw new ArgumentNullException(nameof(subService));
            _config = config;
            _navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            _notConnectedViewModelFactory =
                notConnectedViewModelFactory ?? throw new ArgumentNullException(nameof(notConnectedViewModelFactory));
            _operationService = operationService ?? throw new ArgumentNullException(nameof(operationService));
            _taskBarInfo = taskBarInfo ?? throw new ArgumentNullException(nameof(taskBarInfo));

            // Step numbers are shown one-based, so CurrentStepGroup 0 with TotalStepGroups 3
            // formats as step 1 of 3. The label depends on whether the device supports automatic
            // OEM updates.
            _title =
                string.Format(Resources.StepTitleFormat,
                    config.CurrentStepGroup + 1,
                    config.TotalStepGroups,
                    device.Capabilities.SupportsAutoOemUpdates
                        ? Resources.DownloadingSoftware
                        : Resources.SoftwareUpdateSingle);


            // Subscription happens before _progress is assigned. A message arriving in between
            // reaches ProcessOperationStatusAsync, whose null check on Progress skips the progress
            // update instead of failing.
            _subService.SubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
            _progress = new StandardProgressAggregator(estimationCalculator, _device);

            // At most one banner is posted. The restart warning wins, and the sync info banner
            // appears only when no restart is required or the device is AOEM.
            if (config.RestartRequired && !_device.Capabilities.IsAoem)
            {
                var message = string.Format(Resources.RestartNotification, device.Model);

                var restart_notification = NotificationBanner.CreateNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Warning,
                    message,
                    _pageTag);

                notificationManager.AddNotification(restart_notification);
            }
            else if (config.Tokens.Any(x => x.Type == OperationType.SyncDownload || x.Type == OperationType.SyncUpload))
            {
                var notification = NotificationBanner.CreateNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Info,
                    Resources.MayNeedHelpNotification,
                    _pageTag);

                notificationManager.AddNotification(notification);
            }

            //taskbar
            _taskBarInfo.SetProgressSource(_progress);

            // Called last so that all fields, the banner and the taskbar source are set before the
            // run begins.
            Start();
        }

        /// <summary>
        /// Pairs with the constructor's SubscribeAsync by removing the same handler, so status
        /// messages stop reaching this view model.
        /// </summary>
        public void Dispose()
        {
            _subService.UnsubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
        }

        protected override async Task<UpdateData> OnRunAsync(CancellationToken cancellationToken)
        {
            // The delay starts before any work, so it overlaps the operations instead of adding to
            // them. Cancelling the token makes any await on it throw.
            var minTime = Task.Delay(UiConstants.MiniumExecutionTimeLong, cancellationToken);

            // kick off the initial progress update
            await InitializeOperationStatusAsync();

            // Automatic backup!
            if (_config.Tokens.Any(x => x.Type == OperationType.BackupAutomotive))
            {
                // Backup failures are logged and swallowed, so the software update continues
                // regardless.
                try
                {
                    var automotive_token = _config.Tokens.First(x => x.Type == OperationType.BackupAutomotive);
                    var automotive_req = new OperationRequest()
                    {
                        Token = automotive_token
                    };
                    //if this fails because it wasn't automotive, we should just ignore.
                    await _operationService.GetAutomotiveBackupResultAsync(automotive_req);
                }
                catch (Exception e)
                {
                    Logger.Warn(e, "Automatic backup failed.");
                }
            }

            if (_config.Tokens.Any(x => x.Type == OperationType.SoftwareUpdate))
            {
                var token = _config.Tokens.First(x => x.Type == OperationType.SoftwareUpdate);
                var req = new OperationRequest()
                {
                    Token = token
                };

                var response = await _operationService.GetImportantSoftwareResultAsync(req);

                // Temporary task to handle minimum execution time for smooth UI
                await minTime;

                // Any status other than Complete ends the run early and returns the response's
                // status, token and space figures. The later wait on the remaining operations is
                // then skipped.
                if (response.UpdateStatus != UpdateSoftwareStatus.Complete)
                {
                    return new UpdateData()
                    {
                        UpdateSoftwareStatus = response.UpdateStatus,
                        OperationToken = response.Token,
                        TotalExpectedFreeSpace = response.TotalExpectedFreeSpace,
                        TotalRequiredSpace = response.TotalRequiredSpace
                    };
                }
            }


            var tasks = new List<Task>();
            // Tokens that IsSoftwareOrSync accepts each contribute a completion task, and all of
            // these tasks are awaited together rather than one by one.
            foreach (var token in _config.Tokens.Where(x => x.Type.IsSoftwareOrSync()))
            {
                var req = new OperationsRequest(token);
                tasks.Add(_operationService.WhenCompleteAsync(req));
            }

            // With the delay in the list, the run ends no sooner than the minimum time even when
            // no token matches. If the earlier branch already awaited it, the delay is already
            // complete.
            tasks.Add(minTime);

            await Task.WhenAll(tasks);

            // An empty UpdateData marks success, with its status left at the default value.
            return new UpdateData();
        }

        /// <summary>
        /// Operation events
        /// </summary>
        /// <param name="message"></param>
        private async Task OnOperationStatusMessageAsync(OperationStatusMessage message)
        {
            var status = message.OperationStatus;

            // Exceptions are logged and not rethrown, so a failed progress update does not
            // propagate back to the subscription service.
            try
            {
                await ProcessOperationStatusAsync(status);
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Failed to update progress.");
            }
        }

        private async Task InitializeOperationStatusAsync()
        {
            var request = new GetOperationStatusesRequest
            {
                Tokens = _config.Tokens.ToList()
            };
            // Fetches the statuses for all configured tokens in one synchronous call; null entries
            // in the result are skipped.
            var response = _operationService.GetOperationStatuses(request);
            foreach (var status in response.OperationStatuses)
            {
                if (status is null)
                {
                    continue;
                }

                await ProcessOperationStatusAsync(status);
            }
        }

        private async Task ProcessOperationStatusAsync(IOperationStatus status)
        {
            // Ignores statuses from other devices: the token's ClientId must equal this device's
            // UnitId as a string.
            if (status.Token.ClientId != _device.UnitId.ToString())
            {
                return;
            }

            // Only software, required-software, sync and language-pack operations pass. Every
            // other operation type is dropped before any navigation or progress work.
            if (status.Type != OperationType.SoftwareUpdate
                && status.Type != OperationType.RequiredSoftwareUpdate
                && !status.Type.IsSync()
                && status.Type != OperationType.LanguagePack)
            {
                return;
            }

            // Receives the navigation service and the not-connected view factory, and runs for
            // each accepted status before progress is updated.
            this.OnWaitingForDeviceStatus(status, _navigationService, _notConnectedViewModelFactory);

            if (Progress != null)
            {
                await Progress.UpdateProgressAsync(status);
            }
        }
    }
}
