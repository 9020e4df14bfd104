/*
 * Base of the async WPF commands. ExecuteAsync asks the subclass for a TaskAdapter through
 * CreateExecution, publishes it as Execution, awaits its Completion and raises change
 * notifications for IsExecuting and IsFaulted before and after the run. CanExecute refuses while a
 * run is in progress or ExecutionEnabled is false. CanExecuteChanged is tied to
 * CommandManager.RequerySuggested, so each InvalidateRequerySuggested call makes WPF query
 * CanExecute again. CancelCommand is told about each start and end, so it can cancel only a
 * running execution.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Adapters
{
    /// <summary>
    /// The shared part of the async commands: runs one execution at a time, keeps it in
    /// <see cref="Execution"/> for binding, and hands each run a fresh cancellation token.
    /// </summary>
    public abstract class AsyncCommandBase<T> : ObservableObject, IAsyncCommand<T>
    {
        private readonly Func<T, bool> m_canExecute;
        private TaskAdapter m_execution;
        private bool m_executionEnabled = true;

        protected AsyncCommandBase(Func<T, bool> canExecute, TimeSpan minimumExecutionTime)
        {
            m_canExecute = canExecute;
            MinimumExecutionTime = minimumExecutionTime;
            CancelCommand = new CancelAsyncCommand();
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        protected TimeSpan MinimumExecutionTime { get; }

        public TaskAdapter Execution
        {
            get => m_execution;
            private set => Set(ref m_execution, value);
        }

        public CancelAsyncCommand CancelCommand { get; }

        public bool IsExecuting => Execution != null && Execution.IsNotCompleted;

        public bool IsFaulted => Execution != null && Execution.IsFaulted;

        /// <summary>
        /// While false the command cannot execute, whatever its canExecute says.
        /// </summary>
        public bool ExecutionEnabled
        {
            get => m_executionEnabled;
            set
            {
                Set(ref m_executionEnabled, value);
                // ExecutionEnabled is read by CanExecute, which is not a bindable property, so the
                // bound controls must be asked to query it again.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>Asks the bound controls to read CanExecute again.</summary>
        public void RaiseCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();

        protected abstract TaskAdapter CreateExecution(T parameter);

        /// <summary>
        /// A parameter of another type, or null, reaches canExecute as default(T). Example: with
        /// ExecutionEnabled true, no run in progress and canExecute null, the result is true.
        /// </summary>
        public bool CanExecute(object parameter) =>
            ExecutionEnabled && !IsExecuting && (m_canExecute == null || m_canExecute(parameter is T value ? value : default));

        /// <summary>
        /// async void because WPF calls Execute and ignores any result it returns.
        /// </summary>
        public async void Execute(object parameter) => await ExecuteAsync(parameter is T value ? value : default);

        public Task ExecuteAsync() => ExecuteAsync(default);

        public async Task ExecuteAsync(T parameter)
        {
            // Runs before CreateExecution, so a token cancelled during the last run is already
            // replaced when the subclass reads CancelCommand.Token.
            CancelCommand.NotifyCommandStarting();
            Execution = CreateExecution(parameter);
            RaisePropertyChanged(nameof(IsExecuting));
            CommandManager.InvalidateRequerySuggested();
            // TaskAdapter catches the task's exception inside Completion, so a faulted run still
            // reaches the notifications below and is reported through IsFaulted.
            await Execution.Completion;
            CancelCommand.NotifyCommandFinished();
            RaisePropertyChanged(nameof(IsExecuting));
            RaisePropertyChanged(nameof(IsFaulted));
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
