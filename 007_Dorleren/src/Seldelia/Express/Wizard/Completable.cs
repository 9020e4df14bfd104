namespace Dorleren.Omt.Express.Wizard
{
    using System;
    using System.Threading.Tasks;
    using GalaSoft.MvvmLight;
    using Dorleren.Omt.Express.UI.Navigation;
    using Dorleren.Omt.Service.Operation;
    using Dorleren.Omt.Service.Operation.Progress;

    /// <summary>
    /// A base implementation that may be used by anything that is completable.
    /// </summary>
    public class Completable : ObservableObject, ICompletable
    {
        #region Properties (2)

        /// <summary>
        /// The status of the completion.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public CompletionStatus Status { get; protected set; }

        /// <summary>
        /// The exception that was raised during the execution.
        /// </summary>
        /// <value>
        /// The exception.
        /// </value>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Occurs when the completable object completes in any way.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Gets a value indicating whether this is completed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this object is completed; otherwise, <c>false</c>.
        /// </value>
        public bool IsCompleted => Status != CompletionStatus.Incomplete;

        /// <summary>
        /// A task that may be awaited until the completion has occurred.
        /// </summary>
        /// <value>
        /// The completion.
        /// </value>
        protected Task Completion => m_ranToCompletion.Task;

        #endregion Properties 

        #region Methods (6)

        // Public Methods (4) 

        /// <summary>
        /// Should be called when the completion has succeeded.
        /// </summary>
        public void OnCompleted()
        {
            // Status is set before the completion source and the event, so handlers and waiters
            // already see the final state.
            Status = CompletionStatus.RanToCompletion;
            // TrySet keeps repeated or late calls from throwing; only the first outcome reaches
            // the task, but Status and the Completed event still follow the latest call.
            m_ranToCompletion.TrySetResult(true);
            OnRanToCompletion();
        }

        /// <summary>
        /// Should be called when the completion has been canceled.
        /// </summary>
        public void OnCanceled()
        {
            Status = CompletionStatus.Canceled;
            // Canceled and aborted both end the task as canceled; only Status tells them apart.
            m_ranToCompletion.TrySetCanceled();
            OnRanToCompletion();
        }

        /// <summary>
        /// Should be called when the operation is aborted, such as a connection loss.
        /// </summary>
        public void OnAborted()
        {
            Status = CompletionStatus.Aborted;
            m_ranToCompletion.TrySetCanceled();
            OnRanToCompletion();
        }
        /// <summary>
        /// Should be called when the completion has failed.
        /// </summary>
        /// <param name="e">The exception that describes the failure.</param>
        public void OnFailed(Exception e)
        {
            Status = CompletionStatus.Failed;
            Exception = e;
            // Waiters on Completion get this exception wrapped in an AggregateException.
            m_ranToCompletion.TrySetException(e);
            OnRanToCompletion();
        }

        // Protected Methods (1) 

        /// <summary>
        /// Checks for waiting for device progress to show appropriate messaging. Only process one at a time.
        /// </summary>
        /// <param name="operationStatus">Operation status for waiting for device</param>
        /// <param name="navigationService">Navigation manager for showing dialog screens requiring interaction.</param>
        /// <param name="notConnectedViewModelFactory">The factory that may construct a view model to go with the not connected dialog.</param>
        protected void OnWaitingForDeviceStatus(IOperationStatus operationStatus, INavigationService navigationService, Func<bool, NotConnectedViewModel> notConnectedViewModelFactory)
        {
            // Start tracking a waiting for device status if this is the first one 
            if (operationStatus.Phase == Phase.WaitingForDeviceConnection && m_waitingForDeviceToken == OperationToken.Empty)
            {
                // Only the first waiting status is tracked; later ones with other tokens are
                // ignored until this token leaves the waiting phase.
                m_waitingForDeviceToken = operationStatus.Token;

                // If we don't already have one, create a modal message 
                if (Status == CompletionStatus.Incomplete && m_notConnectedViewModel == null)
                {
                    // The dialog is queued on the current thread's dispatcher instead of shown
                    // inline, so this status handler returns before the modal runs.
                    var viewModel = notConnectedViewModelFactory(false);
                    m_notConnectedViewModel = viewModel;
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        // The view model is assigned before the action is queued; if the wait
                        // ended in the meantime it was cleared, and the dialog is not shown.
                        if (m_notConnectedViewModel != viewModel)
                            return;

                        // If the modal view fails, behave as we've been cancelled. That likely means a fatal connection error triggered shutdown
                        // or such.
                        if (!navigationService.ShowModal(m_notConnectedViewModel, true, ModalType.Generic))
                            OnAborted();
                    }));
                }
            }
            // Otherwise we'll stop tracking it 
            else if (operationStatus.Phase != Phase.WaitingForDeviceConnection && operationStatus.Token == m_waitingForDeviceToken)
            {
                // Clearing the token allows a later waiting status to start tracking again.
                m_waitingForDeviceToken = OperationToken.Empty;

                // Attempt to close the modal if there is one 
                if (m_notConnectedViewModel != null)
                {
                    // Executing the device-found command is what closes the dialog opened above.
                    m_notConnectedViewModel.DeviceFoundCommand.Execute(null);
                    m_notConnectedViewModel = null;
                }
            }
        }

        // Private Methods (1) 

        /// <summary>
        /// Raises the completed event.
        /// </summary>
        private void OnRanToCompletion()
        {
            // Raised on every outcome call, so a repeated call raises it again.
            Completed?.Invoke(this, EventArgs.Empty);
        }

        #endregion Methods
        #region Fields (3)

        /// <summary>
        /// All about keeping track of the completion. Alas, not generic.
        /// </summary>
        private readonly TaskCompletionSource<bool> m_ranToCompletion = new TaskCompletionSource<bool>();

        /// <summary>
        /// Empty means no waiting-for-device status is being tracked.
        /// </summary>
        private OperationToken m_waitingForDeviceToken = OperationToken.Empty;

        /// <summary>
        /// Non-null while a not-connected dialog is believed to be open.
        /// </summary>
        private NotConnectedViewModel m_notConnectedViewModel;

        #endregion Fields
    }
}
