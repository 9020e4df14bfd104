/*
 * Runs a modal progress dialog that waits on a set of operation tasks the caller has already
 * started, and closes itself when they finish. The constructor checks its inputs and subscribes to
 * operation status messages. It then appends a minimum-duration delay to the task list and starts
 * RunOperations at once, so the dialog is already waiting when it is shown. Status messages whose
 * client id matches this device's unit id go to a progress aggregator that the view exposes
 * through Progress. When every task completes, the dialog closes as successful; if any task
 * throws, it is cancelled instead, and the subscription is removed in both cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Ioc;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Progress;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Subscription;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    public class OperationProgressViewModel : DialogViewModelBase, IDisposable
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly string m_title;
        private readonly string m_bodyText;
        private readonly IProgressAggregator m_progress;
        private readonly ISubService m_subService;
        private readonly IClientDevice m_device;
        private IEnumerable<Task> m_tasks;

        public override string Title => m_title;

        public string BodyText => m_bodyText;

        public IProgressAggregator Progress => m_progress;

        public OperationProgressViewModel(
            string title, 
            string body, 
            IClientDevice device, 
            ISubService subService, 
            IOperationEstimationCalculator estimationCalculator, 
            IEnumerable<Task> tasks)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (subService == null)
            {
                throw new ArgumentNullException("subService");
            }

            if (estimationCalculator == null)
            {
                throw new ArgumentNullException("estimationCalculator");
            }

            if (tasks == null)
            {
                throw new ArgumentNullException("tasks");
            }

            // The sequence is materialized once so that the emptiness check and the appended delay
            // act on the same list; an empty list is rejected with ArgumentException.
            var taskList = tasks.ToList();
            if (!taskList.Any())
            {
                throw new ArgumentException("tasks");
            }

            // A null, empty or whitespace title falls back to the Resources.DorlerenExpress
            // string; the body is stored as given, even if null.
            m_title = !string.IsNullOrWhiteSpace(title) ? title : Resources.DorlerenExpress;
            m_bodyText = body;

            m_device = device;
            m_progress = new StandardProgressAggregator(estimationCalculator, m_device, false);
            m_subService = subService;
            m_subService.SubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
            // WhenAll also waits on this delay, so the dialog stays open for at least
            // UiConstants.MiniumExecutionTimeLong even when the real operations finish instantly.
            taskList.Add(Task.Delay(UiConstants.MiniumExecutionTimeLong));
            m_tasks = taskList;

            RunOperations();
        }

        public void Dispose()
        {
            // RunOperations also unsubscribes when the tasks finish; this covers a view model that
            // is disposed before that happens.
            m_subService.UnsubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
        }

        public async void RunOperations()
        {
            bool isSuccessfullyCompleted = false;

            try
            {
                // WhenAll throws if any task faults or is cancelled, and the catch below covers
                // both cases.
                await Task.WhenAll(m_tasks);
                isSuccessfullyCompleted = true;
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to complete tasks");
            }
            finally
            {
                // Unsubscribing before the dialog closes stops further progress updates once the
                // outcome is decided.
                m_subService.UnsubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
                // Closing versus cancelling is how the dialog reports success or failure to the
                // code that showed it.
                if (isSuccessfullyCompleted)
                {
                    CloseDialog();
                }
                else
                {
                    CancelDialog();
                }
            }
        }

        private async Task OnOperationStatusMessageAsync(OperationStatusMessage message)
        {
            IOperationStatus operationStatus = message.OperationStatus;
            try
            {
                await ProcessOperationStatusAsync(operationStatus);
            }
            catch (Exception ex)
            {
                // Errors from a progress update are logged here and do not propagate back into the
                // subscription service.
                Logger.Warn(ex, "Failed to update progress.");
            }
        }

        private async Task ProcessOperationStatusAsync(IOperationStatus status)
        {
            // Status for other devices is ignored; the token's ClientId is compared with the
            // string form of this device's UnitId.
            if (status.Token.ClientId != m_device.UnitId.ToString())
            {
                return;
            }

            if (Progress != null)
            {
                await Progress.UpdateProgressAsync(status);
            }
        }

        /// <summary>
        /// Callers supply only the tasks, body and title; a title left at null falls back to the
        /// resource default in the constructor.
        /// </summary>
        public delegate OperationProgressViewModel Factory(IEnumerable<Task> tasks, string body, string title = null);
    }
}
