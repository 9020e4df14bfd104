/*
 * Wraps an async delegate as a command in three forms: with a typed parameter and result, with a
 * typed parameter only, or ignoring the parameter. Each constructor hands canExecute and a minimum
 * execution time to AsyncCommandBase and keeps the delegate. Each CreateExecution override then
 * calls the delegate with the parameter and the token of CancelCommand, and wraps the returned
 * task in a TaskAdapter that also receives MinimumExecutionTime.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Adapters
{
    public class AsyncCommand<T, TResult> : AsyncCommandBase<T>
    {
        private readonly Func<T, CancellationToken, Task<TResult>> m_command;

        private TaskAdapter<TResult> m_execution;
        /// <summary>
        /// Valid only after CreateExecution has run, because m_execution is assigned there; each
        /// later execution replaces it, so this reflects the most recent run.
        /// </summary>
        public TResult Result => m_execution.Result;

        /// <summary>
        /// Chains to the full constructor with TimeSpan.Zero, so no minimum execution time is
        /// passed to the base.
        /// </summary>
        public AsyncCommand(Func<T, CancellationToken, Task<TResult>> command, Func<T, bool> canExecute = null) : this(command, TimeSpan.Zero, canExecute)
        {
        }

        public AsyncCommand(Func<T, CancellationToken, Task<TResult>> command, TimeSpan minimumExecutionTime, Func<T, bool> canExecute = null) : base(canExecute, minimumExecutionTime)
        {
            // A null delegate is rejected here so that CreateExecution never has to check it.
            m_command = command ?? throw new ArgumentNullException(nameof(command));
        }

        protected override TaskAdapter CreateExecution(T parameter)
        {
            // The delegate is invoked right here, so the work starts before the adapter is built;
            // the adapter is stored for Result.
            m_execution = new TaskAdapter<TResult>(m_command(parameter, CancelCommand.Token), MinimumExecutionTime);
            return m_execution;
        }
    }

    public class AsyncCommand<T> : AsyncCommandBase<T>
    {
        private readonly Func<T, CancellationToken, Task> m_command;

        public AsyncCommand(Func<T, CancellationToken, Task> command, Func<T, bool> canExecute = null) : this(command, TimeSpan.Zero, canExecute)
        {
        }

        public AsyncCommand(Func<T, CancellationToken, Task> command, TimeSpan minimumExecutionTime, Func<T, bool> canExecute = null) : base(canExecute, minimumExecutionTime)
        {
            m_command = command ?? throw new ArgumentNullException(nameof(command));
        }

        protected override TaskAdapter CreateExecution(T parameter) => new TaskAdapter(m_command(parameter, CancelCommand.Token), MinimumExecutionTime);
    }

    public class AsyncCommand : AsyncCommandBase<object>
    {
        private readonly Func<CancellationToken, Task> m_command;

        public AsyncCommand(Func<CancellationToken, Task> command, Func<object, bool> canExecute = null) : this(command, TimeSpan.Zero, canExecute)
        {
        }

        public AsyncCommand(Func<CancellationToken, Task> command, TimeSpan minimumExecutionTime, Func<object, bool> canExecute = null) : base(canExecute, minimumExecutionTime)
        {
            m_command = command ?? throw new ArgumentNullException(nameof(command));
        }

        /// <summary>
        /// The command parameter is discarded; the delegate only receives the cancellation token.
        /// </summary>
        protected override TaskAdapter CreateExecution(object parameter) => new TaskAdapter(m_command(CancelCommand.Token), MinimumExecutionTime);
    }
}
