using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Adapters
{
    /// <summary>
    /// Contravariant: a command that accepts a base type can be used where a command for a derived
    /// type is expected.
    /// </summary>
    public interface IAsyncCommand<in T> : IAsyncCommand
    {
        /// <summary>
        /// Executes the async operation wrapped by this command.
        /// </summary>
        /// <param name="parameter">A parameter to be passed to the async operation.</param>
        /// <returns>the task that is actually being executed</returns>
        Task ExecuteAsync(T parameter);
    }
}
