/*
 * Shows the preparation page of a software update and decides when preparation has finished. The
 * constructor requires a config with a required-software, language-pack or software-update token.
 * It subscribes to OperationStatusMessage, builds the title and spinner text, may post a restart
 * warning tagged for this page, and then calls Start. If there is a required-software token,
 * OnRunAsync first feeds the current statuses through the status handler. It then starts the
 * important-software result request and races it against m_setupRequired. The handler completes
 * m_setupRequired when that operation reports PreparationComplete. Every return path of OnRunAsync
 * unsubscribes from status messages, and Dispose unsubscribes as well.
 */
using Dorleren.Omt.Express.UI.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.Updates.Software
{
    public class PreparingSoftwareViewModel : AsyncCompletable<UpdateData>, IDisposable, IPreparingUpdateViewModel, INotificationConsumer
    {
        //========================================================
        // Private Constants and Data
        //========================================================

        /// <summary> Used to wait on an IPreparationRequired event that will fire
        /// when the UpdateImportantSoftwareRequest requires file selection or user acceptance.</summary> 
        private readonly TaskCompletionSource<bool> m_setupRequired = new TaskCompletionSource<bool>();

        /// <summary> Task that updates important software </summary>
        private Task<UpdateImportantSoftwareResponse> m_importantSoftwareTask;

        /// <summary> Notification page tag for navigating </summary>
        private readonly string m_pageTag = Guid.NewGuid().ToString();

        /// <summary>Subscription service to get device status messages</summary>
        private readonly ISubService m_subService;

        /// <summary>The update config for this workflow</summary>
        private readonly UpdateConfig m_config;

        /// <summary>
        /// Passed to OnWaitingForDeviceStatus, together with the factory below, for every status
        /// message the handler receives.
        /// </summary>
        private readonly INavigationService m_navigationService;
        private readonly IOperationService m_operationService;
        private readonly Func<bool, NotConnectedViewModel> m_notConnectedViewModelFactory;
        /// <summary>
        /// The first RequiredSoftwareUpdate token in the config, or FirstOrDefault's default when
        /// there is none. OnRunAsync compares it with OperationToken.Empty to choose its short
        /// path.
        /// </summary>
        private readonly OperationToken m_importantSoftwareToken;

        //========================================================
        // Public Properties
        //========================================================

        /// <summary>Gets the page title</summary>
        public string Title { get; }

        /// <summary>
        /// Uses the memory-card reading text for devices that support auto OEM updates, and a
        /// generic waiting text for all others.
        /// </summary>
        public string SpinnerText { get; }

        /// <summary> Returns a notification filter that allows notifications tagged for this page. </summary>
        public IEnumerable<NotificationFilter> NotificationFilters { get; }

        //========================================================
        // Constructors and Destructor
        //========================================================

        public PreparingSoftwareViewModel(IClientDevice device,
                                          ISubService subService,
                                          UpdateConfig config,
                                          INavigationService navigationService,
                                          INotificationManager notificationManager,
                                          IOperationService operationService,
                                          Func<bool, NotConnectedViewModel> notConnectedViewModelFactory)
        {
            if(device == null) throw new ArgumentNullException(nameof(device));
            if(subService == null) throw new ArgumentNullException(nameof(subService));
            if(config == null) throw new ArgumentNullException(nameof(config));
            // Rejects a config whose tokens include none of the three update types. All returns
            // true for an empty sequence, so an empty token list is rejected too.
            if(config.Tokens.All(x => x.Type != OperationType.RequiredSoftwareUpdate && x.Type != OperationType.LanguagePack
                                                                                   && x.Type != OperationType.SoftwareUpdate))
            {
                throw new ArgumentException("config must contain a software or dlc token");
            }
            if(navigationService == null) throw new ArgumentNullException(nameof(navigationService));
            if(notificationManager == null) throw new ArgumentNullException(nameof(notificationManager));
            if(operationService == null) throw new ArgumentNullException(nameof(operationService));
            if(notConnectedViewModelFactory == null) throw new ArgumentNullException(nameof(notConnectedViewModelFactory));

            m_subService = subService;
            m_config = config;

            // Only the first required-software token is used, even when the config holds more than
            // one.
            m_importantSoftwareToken = config.Tokens.FirstOrDefault(x => x.Type == OperationType.RequiredSoftwareUpdate);

            // The subscription is made before Start, so status messages that arrive while
            // OnRunAsync runs reach the handler.
            m_subService.Subscribe<OperationStatusMessage>(OnOperationStatusMessage);

            m_navigationService = navigationService;
            m_operationService = operationService;
            m_notConnectedViewModelFactory = notConnectedViewModelFactory;

            // CurrentStepGroup is shown plus one. For example, group 0 of 3 is formatted as step 1
            // of 3.
            Title = string.Format(Properties.Resources.StepTitleFormat,
                                  config.CurrentStepGroup + 1,
                                  config.TotalStepGroups,
                                  device.Capabilities.IsTalvedexAOEM ? Properties.Resources.PreparingMediaTitle
                                                                     : Properties.Resources.PreparingSoftwareTitle);


            SpinnerText = device.Capabilities.SupportsAutoOemUpdates 
                              ? Properties.Resources.ReadingMemoryCard 
                              : Properties.Resources.WaitAMoment;

            // The filter matches this instance's GUID tag, so only notifications tagged with
            // m_pageTag, such as the restart banner below, appear on this page.
            NotificationFilters = new[] { NotificationFilter.CreateFilter(m_pageTag) };

            // The restart warning is posted only when the config requires a restart and the device
            // does not support auto OEM updates.
            if (config.RestartRequired && 
                !device.Capabilities.SupportsAutoOemUpdates)
            {
                var notificationMessage = string.Format(Properties.Resources.RestartNotification, device.Model);
                var notification = NotificationBanner.CreateNotification(NotificationType.WorkStatus,
                                                                         NotificationDisplayType.Warning,
                                                                         notificationMessage,
                                                                         m_pageTag,
                                                                         (NotificationLink)null);
                notificationManager.AddNotification(notification);
            }

            // Start is called last, after every field and property it may depend on has been
            // assigned.
            Start();
        }

        //========================================================
        // Public Methods
        //========================================================

        public void Dispose()
        {
            m_subService.Unsubscribe<OperationStatusMessage>(OnOperationStatusMessage);
        }

        //========================================================
        // Protected Methods
        //========================================================

        protected override async Task<UpdateData> OnRunAsync(CancellationToken token)
        {
            var result = new UpdateData();

            // The delay is created at the start, so it runs at the same time as the work below
            // instead of being added on afterwards.
            var minTime = Task.Delay(UiConstants.MiniumExecutionTimeLong, token);

            // if no important software token then return the result object
            if(m_importantSoftwareToken == OperationToken.Empty)
            {
                await minTime;
                m_subService.Unsubscribe<OperationStatusMessage>(OnOperationStatusMessage);

                return result;
            }

            // Feeds the statuses that already exist through the handler. If preparation is already
            // complete, m_setupRequired is set before the race below begins.
            InitializeOperationStatus();

            // Check whether the IPreparationRequired event and user interaction is required
            var updateImportantSoftwareRequest = new OperationRequest { Token = m_importantSoftwareToken };

            m_importantSoftwareTask = m_operationService.GetImportantSoftwareResultAsync(updateImportantSoftwareRequest);

            // Whichever finishes first decides the outcome: the important-software result, or the
            // signal that preparation is complete.
            var finishedTask = await Task.WhenAny(m_importantSoftwareTask, m_setupRequired.Task);

            // The minimum time is awaited after the race. Cancelling the token makes this await
            // throw.
            await minTime;

            // When the preparation signal wins, an empty result is returned.
            // m_importantSoftwareTask is left running and is not awaited on this path.
            if(finishedTask == m_setupRequired.Task)
            {
                await m_setupRequired.Task;

                m_subService.Unsubscribe<OperationStatusMessage>(OnOperationStatusMessage);

                return result;
            }

            // Here the result task finished first. If it faulted, awaiting it rethrows the
            // exception before any field is copied.
            var response = await m_importantSoftwareTask;
            // Copies the update status and both space figures from the response into the result.
            result.UpdateSoftwareStatus = response.UpdateStatus;
            result.TotalExpectedFreeSpace = response.TotalExpectedFreeSpace;
            result.TotalRequiredSpace = response.TotalRequiredSpace;

            m_subService.Unsubscribe<OperationStatusMessage>(OnOperationStatusMessage);

            return result;
        }

        /// <summary>
        /// Called by the subscription and directly by InitializeOperationStatus. Every status is
        /// first handed to OnWaitingForDeviceStatus, whatever its type.
        /// </summary>
        private void OnOperationStatusMessage(OperationStatusMessage message)
        {
            OnWaitingForDeviceStatus(message.OperationStatus, m_navigationService, m_notConnectedViewModelFactory);

            // The IsCompleted check prevents a second PreparationComplete message from calling
            // SetResult again, which would throw InvalidOperationException.
            if(message.OperationStatus.Type == OperationType.RequiredSoftwareUpdate &&
               message.OperationStatus.PreparationComplete &&
               !m_setupRequired.Task.IsCompleted)
            {
                m_setupRequired.SetResult(true);
            }
        }

        /// <summary>
        /// Requests the statuses of all config tokens in one call and replays each non-null status
        /// through the handler as if it had arrived as a message.
        /// </summary>
        private void InitializeOperationStatus()
        {
            var getStatusesRequest = new GetOperationStatusesRequest();
            getStatusesRequest.Tokens = m_config.Tokens.ToList();

            var response = m_operationService.GetOperationStatuses(getStatusesRequest);

            foreach(var status in response.OperationStatuses)
            {
                if(status != null)
                {
                    OnOperationStatusMessage(new OperationStatusMessage(status));
                }
            }
        }
    }
}
