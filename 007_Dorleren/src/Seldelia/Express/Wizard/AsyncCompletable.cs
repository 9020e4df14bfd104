using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.Wizard
{
    /// <summary>
    /// A base class for everything that can be completed asynchronously.
    /// </summary>
    public abstract class AsyncCompletable : Completable
    {
        /// <summary>
        /// Executes the actual task. Implement this in subclasses. It should complete even if no one is watching.
        /// </summary>
        /// <param name="token">A token to use to cancel the completion. Use this to cancel out early if you can and return control back.</param>
        protected abstract Task RunAsync(CancellationToken token);

        /// <summary>
        /// Starts the task. Call this to actually start it running. Called from the subclass so teardown and initialization may occur first.
        /// </summary>
        protected async void Start()
        {
            // The source is local and never cancelled here, so the canceled branch below only
            // applies to an exception carrying this very token; any other cancellation counts as a
            // failure.
            var cts = new CancellationTokenSource();
            try
            {
                // Start is async void, so nothing outside observes this task; every outcome has to
                // be reported through OnCompleted, OnCanceled or OnFailed.
                await RunAsync(cts.Token);
                OnCompleted();
            }
            catch (OperationCanceledException oce)
            {
                // Cancellation from some other token, for example one created inside RunAsync, is
                // treated as a failure rather than a user cancel.
                if (oce.CancellationToken == cts.Token)
                    OnCanceled();
                else
                    OnFailed(oce);
            }
            catch (Exception e)
            {
                // Any other exception, including one thrown from OnCompleted, is reported as a
                // failure.
                OnFailed(e);
            }
        }
    }

    /// <summary>
    /// A base class for things that complete and have meaningful outcome values.
    /// </summary>
    /// <typeparam name="T">The type of the outcome.</typeparam>
    public abstract class AsyncCompletable<T> : AsyncCompletable, ICompletable<T>
    {
        #region Fields (1)

        /// <summary>
        /// Set only when OnRunAsync returns normally; after a cancel or failure it keeps its
        /// default value.
        /// </summary>
        private T m_result;

        #endregion Fields

        #region Properties (1)

        /// <summary>
        /// The result of the asynchronous action. Will block until the request is complete.
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        public T Result
        {
            get
            {
                // Blocks the caller until completion. If the completion was canceled or failed,
                // Wait throws an AggregateException instead of returning the result. Calling this
                // on the thread that must finish the work can deadlock.
                Completion.Wait();
                return m_result;
            }
        }

        #endregion Properties

        #region Methods (2)

        // Protected Methods (2) 

        /// <summary>
        /// Executes the actual task. Implement this in subclasses. It should complete even if no one is watching.
        /// </summary>
        /// <param name="token">A token to use to cancel the completion. Use this to cancel out early if you can and return control back.</param>
        protected abstract Task<T> OnRunAsync(CancellationToken token);

        /// <summary>
        /// See <see cref="AsyncCompletable.RunAsync"/>
        /// </summary>
        /// <param name="token"><see cref="AsyncCompletable.RunAsync"/></param>
        protected override async Task RunAsync(CancellationToken token)
        {
            // The result is stored before Start calls OnCompleted, so Result never sees it unset
            // after a successful completion.
            m_result = await OnRunAsync(token);
        }

        #endregion Methods
    }
}
