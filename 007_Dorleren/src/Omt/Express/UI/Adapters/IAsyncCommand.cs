using System.Threading.Tasks;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Adapters
{
    /// <summary>
    /// Extends ICommand, so WPF can bind it while callers can still await the task through
    /// ExecuteAsync.
    /// </summary>
    public interface IAsyncCommand : ICommand
    {
        /// <summary>
        /// Executes the async operation wrapped by this command.
        /// </summary>
        /// <returns>the task that is actually being executed</returns>
        Task ExecuteAsync();

        /// <summary>
        /// Gets the task adapter associated with the current task of this command.
        /// </summary>
        TaskAdapter Execution { get; }

        ///<summary>
        /// Cancels the operation started by <see cref="ExecuteAsync" />
        /// </summary>
        CancelAsyncCommand CancelCommand { get; }

        /// <summary>
        /// Gets a value indicating whether the async operation wrapped by this command is currently running.
        /// </summary>
        bool IsExecuting { get; }

        /// <summary>
        /// Gets a value indicating whether the async operation wrapped by this command has faulted.
        /// </summary>
        bool IsFaulted { get; }
    }
}
