using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Progress;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Subscription;
using GalaSoft.MvvmLight.Command;
using NLog;

namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// ViewModel for the user to show how a recent music content transfer is progressing
    /// </summary>
    public class TransferProgressViewModel : DialogViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly ISubService m_subService; // Kept so the status subscription can be removed when the operations finish.
        private readonly IOperationService m_operationService;
        private readonly IClientDevice m_device;
        private readonly List<Task> m_tasks;
        private readonly List<OperationToken> m_operationTokens;
        private int m_itemsCompleted;
        private readonly int m_totalItems;
        private string m_itemsRemaining;
        private bool m_canCancelTransfer;

        /// <summary>
        /// Gets the title to be displayed in the UI
        /// </summary>
        public override string Title { get; }

        /// <summary>
        /// Gets the progress of the transfer
        /// </summary>
        public StandardProgressAggregator Progress { get; }

        /// <summary>
        /// Gets the number of files remaining as a formatted string
        /// </summary>
        public string ItemsRemaining
        {
            get => m_itemsRemaining;
            set => Set(() => ItemsRemaining, ref m_itemsRemaining, value);
        }

        /// <summary>
        /// Gets the command to cancel the transfer
        /// </summary>
        public ICommand CancelCommand { get; }
        
        /// <summary>
        /// Gets the direction of the transfer (send or remove)
        /// </summary>
        public TransferDirection TransferDirection { get; }

        /// <summary>
        /// Gets the command to close the transfer progress view
        /// </summary>
        public ICommand CloseCommand { get; }

        /// <summary>
        /// Gets the running operations
        /// </summary>
        public TaskAdapter RunningOperations { get; }

        /// <summary>
        /// Creates a new instance of TransferProgressViewModel
        /// </summary>
        /// <param name="direction">The direction of the transfer.</param>
        /// <param name="itemCount">The count of items that will be sent or removed.</param>
        /// <param name="device">The target device</param>
        /// <param name="subService">The sub service</param>
        /// <param name="estimationCalculator">The operation estimation calculator.</param>
        /// <param name="operationService">The operation service.</param>
        /// <param name="operationTokens">An array of operation tokens.</param>
        /// <exception cref="System.ArgumentNullException">
        /// device
        /// or
        /// subService
        /// or
        /// estimationCalculator
        /// or
        /// operationService
        /// or
        /// operationTokens
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// At least one operation must be supplied.
        /// or
        /// At least one item must be transferred or removed.
        /// </exception>
        public TransferProgressViewModel(TransferDirection direction, int itemCount, IClientDevice device, ISubService subService, IOperationEstimationCalculator estimationCalculator, IOperationService operationService, IEnumerable<OperationToken> operationTokens)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (subService == null)
            {
                throw new ArgumentNullException(nameof(subService));
            }

            if (estimationCalculator == null)
            {
                throw new ArgumentNullException(nameof(estimationCalculator));
            }

            if (operationService == null)
            {
                throw new ArgumentNullException(nameof(operationService));
            }

            if (operationTokens == null)
            {
                throw new ArgumentNullException(nameof(operationTokens));
            }

            // Materialised once so the emptiness check, task creation and cancellation all see the
            // same tokens without enumerating the source again.
            m_operationTokens = operationTokens.ToList();

            if (!m_operationTokens.Any())
            {
                throw new ArgumentException("At least one operation must be supplied.");
            }

            // ItemsRemaining picks singular or plural wording from this count, so zero or negative
            // is rejected.
            if (itemCount <= 0)
            {
                throw new ArgumentException("At least one item must be transferred or removed.");
            }

            Title = direction == TransferDirection.Send ? Resources.SendToDevice : Resources.RemoveFromDevice;
            TransferDirection = direction;
            m_device = device;

            // The aggregator is created before subscribing so status messages arriving straight
            // away have somewhere to go.
            Progress = new StandardProgressAggregator(estimationCalculator, m_device, false);

            // Hook up to the status pipe
            m_subService = subService;
            // The subscription must be matched by the unsubscribe in RunOperationsAsync; the same
            // method group is passed so the handler can be removed.
            m_subService.SubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);

            m_operationService = operationService;

            // build tasks that will complete when the operations complete
            m_tasks = m_operationTokens.Select(x =>
            {
                return m_operationService.WhenCompleteAsync(new OperationsRequest(x));
            }).ToList();

            m_totalItems = itemCount;

            m_canCancelTransfer= true;
            // CanExecute reads the flag, so after one cancel request the button disables and
            // cancellation is not sent twice.
            CancelCommand = new RelayCommand(CancelTransfer, () => m_canCancelTransfer);
            CloseCommand = new RelayCommand(CloseDialog);
            
            // Starting here means the operations are awaited for the lifetime of the dialog; the
            // adapter exposes the task state to the view.
            RunningOperations = new TaskAdapter(RunOperationsAsync());
        }

        /// <summary>
        /// Waits for every operation, holds the dialog open for a minimum time so fast transfers
        /// are still seen, then closes according to direction and outcome.
        /// </summary>
        private async Task RunOperationsAsync()
        {
            var isSuccessfullyCompleted = false;
            try
            {
                // WhenAll faults if any operation fails, so one failure marks the whole transfer
                // as unsuccessful.
                await Task.WhenAll(m_tasks);
                await Task.Delay(UiConstants.MiniumExecutionTimeLong);

                isSuccessfullyCompleted = true;
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to complete tasks");
            }
            finally
            {
                // Always unsubscribe from the job completion pipe.
                m_subService.UnsubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
                
                // Remove always closes with CloseDialog, even on failure; Send cancels the dialog
                // only on failure and otherwise stays open for the user to close.
                if (this.TransferDirection == TransferDirection.Remove)
                {
                    // Automatically close the dialog when the remove completes.
                    CloseDialog();
                }
                else if (!isSuccessfullyCompleted)
                {
                    CancelDialog();
                }
            }
        }

        private void CancelTransfer()
        {
            // All tokens are cancelled together, not just the operations still running.
            m_operationService.CancelOperation(new OperationsRequest { Tokens = m_operationTokens });
            m_canCancelTransfer = false;
        }
        
        /// <summary>
        /// Exceptions are caught and logged here because this handler is called by the subscription
        /// service and a throw would escape the UI flow.
        /// </summary>
        private async Task OnOperationStatusMessageAsync(OperationStatusMessage message)
        {
            var operationStatus = message.OperationStatus;
            try
            {
                await ProcessOperationStatusAsync(operationStatus);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to update progress.");
            }
        }
        
        private async Task ProcessOperationStatusAsync(IOperationStatus status)
        {
            // Status messages for other devices share the same pipe, so only those whose client id
            // matches this device's unit id are processed.
            if (Convert.ToUInt32(status.Token.ClientId) != m_device.UnitId)
            {
                return;
            }

            // Handle progress
            if (Progress != null)
            {
                // Only the transferring phase advances the counter and bar; other phases are
                // ignored.
                if (status.Phase != Phase.Copying)
                {
                    return;
                }

                // Completed items are taken from the number of transfer-rate samples, assuming one
                // sample per finished item.
                m_itemsCompleted = Progress.NumberOfTransferRateSamples;

                // With a single item a count like "0 of 1" adds nothing, so plain sending/removing
                // text is shown.
                if (m_totalItems == 1)
                {
                    ItemsRemaining = TransferDirection == TransferDirection.Send ? Resources.SendingFile : Resources.RemovingFile;
                }
                else
                {
                    ItemsRemaining = TransferDirection == TransferDirection.Send ? string.Format(Resources.SendingFiles, m_itemsCompleted, m_totalItems) : string.Format(Resources.RemovingFiles, m_itemsCompleted, m_totalItems);
                }

                await Progress.UpdateProgressAsync(status);
            }
        }
    }
}
