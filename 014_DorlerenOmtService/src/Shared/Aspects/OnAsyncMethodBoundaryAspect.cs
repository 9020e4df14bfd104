using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using NLog;
using PostSharp.Aspects;
using PostSharp.Aspects.Internals;
using PostSharp.Extensibility;
using PostSharp.Serialization;

namespace Dorleren.Omt.Service.Shared.Aspects
{
    /// <summary>
    /// OnAsyncMethodBoundaryAspect
    /// </summary>
    [Serializable]
    public abstract class OnAsyncMethodBoundaryAspect : OnMethodBoundaryAspect
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <inheritdoc />
        public override bool CompileTimeValidate(MethodBase method)
        {
            var mi = method as MethodInfo;

            if (mi == null)
            {
                throw new InvalidAnnotationException(@"method is not MethodInfo");
            }

            // Because of this check, OnExit only gets a Task or no return value at all, when the
            // call threw before it returned one.
            if (!typeof(Task).IsAssignableFrom(mi.ReturnType))
            {
                throw new InvalidAnnotationException(string.Format(
                    "[{0}] can only be applied to a method which returns Task/Task<T>.", GetType().Name));
            }

            return base.CompileTimeValidate(method);
        }

        /// <summary>
        /// Called when the aspect has been exited, whether normally or by exception.
        /// </summary>
        /// <param name="args">Event arguments specifying the method context and other characteristics
        /// of the current invocation.</param>
        [MethodExecutionAdviceOptimization(MethodExecutionAdviceOptimizations.None)]
        public override void OnExit(MethodExecutionArgs args)
        {
            var runningTask = args.ReturnValue as Task;

            if (runningTask != null)
            {
                // For a returned task the outcome is handled once the task ends, through
                // OnTaskComplete; this method returns at once and does not wait for it.
                runningTask.ContinueWith(t =>
                {
                    OnTaskComplete(t, args);
                });

                return;
            }

            // This point is reached only when no Task came back, so with no exception the call
            // counts as a success.
            if (args.Exception == null)
            {
                OnTaskFinished(TaskStatus.RanToCompletion, args);
                OnTaskCompleted(args);

                return;
            }

            // OperationCanceledException is thrown when an action is cancelled - via cancellation token.
            var isOperationCancelled = false;
            var cancelledException = args.Exception as OperationCanceledException;

            if (cancelledException != null)
            {
                // The first CancellationToken argument is used; a method with no such argument
                // gives the default token, which equals None.
                CancellationToken cancelToken = args.Arguments
                                                    .OfType<CancellationToken>()
                                                    .FirstOrDefault();

                // An OperationCanceledException counts as a cancel only when it carries the
                // method's own token; any other cancel, or one with None, is reported as a fault.
                if (cancelToken != CancellationToken.None && cancelToken == cancelledException.CancellationToken)
                {
                    isOperationCancelled = true;
                }
            }

            if (isOperationCancelled)
            {
                OnTaskFinished(TaskStatus.Canceled, args);
                OnTaskCanceled(args);

                return;
            }

            OnTaskFinished(TaskStatus.Faulted, args);
            OnTaskFaulted(args);
        }

        /// <summary>
        /// Errors raised in the handlers are logged here, because nothing would observe them in a
        /// continuation.
        /// </summary>
        private void OnTaskComplete(Task task, MethodExecutionArgs args)
        {
            try
            {
                // For a faulted task this is an AggregateException wrapping the real error; for
                // other states it is null.
                args.Exception = task.Exception;

                OnTaskFinished(task.Status, args);

                // OnTaskFinished always runs first; statuses other than these three get no further
                // call.
                switch (task.Status)
                {
                    case TaskStatus.Canceled:
                        OnTaskCanceled(args);
                        break;
                    case TaskStatus.Faulted:
                        OnTaskFaulted(args);
                        break;
                    case TaskStatus.RanToCompletion:
                        OnTaskCompleted(args);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Info("Error in async method boundary aspect", ex);
            }
        }

        /// <summary>
        /// Method invoked when the asynchronous method has finished
        /// </summary>
        /// <param name="status">The status of the task.</param>
        /// <param name="args">The execution arguments.</param>
        public abstract void OnTaskFinished(TaskStatus status, MethodExecutionArgs args);

        /// <summary>
        /// Method invoked when the asynchronous method has failed.
        /// </summary>
        /// <param name="args">Execution arguments</param>
        public abstract void OnTaskFaulted(MethodExecutionArgs args);

        /// <summary>
        /// Method invoked when the asynchronous method has completed.
        /// </summary>
        /// <param name="args">Execution arguments</param>
        public abstract void OnTaskCompleted(MethodExecutionArgs args);

        /// <summary>
        /// Method invoked when the asynchronous method has been cancelled.
        /// </summary>
        /// <param name="args">Execution arguments</param>
        public abstract void OnTaskCanceled(MethodExecutionArgs args);
    }
}
