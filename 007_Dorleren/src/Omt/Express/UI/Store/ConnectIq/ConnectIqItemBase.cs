using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
    /// <summary>
    /// Represents a basic Connect Iq item view model.
    /// </summary>
    public abstract class ConnectIqItemBase : ViewModelBase
    {
        /// <summary>
        /// Deletes the item async.
        /// </summary>
        /// <param name="itemVm">The item vm.</param>
        protected abstract void DeleteItemAsync( ConnectIqItemViewModel itemVm );

        /// <summary>
        /// Installs the item async.
        /// </summary>
        /// <param name="itemVm">The item vm.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The task representing the install.</returns>
        protected abstract Task InstallItemAsync( ConnectIqItemViewModel itemVm, CancellationToken cancellationToken );

        /// <summary>
        /// Opens the settings.
        /// </summary>
        /// <param name="itemVm">The item vm.</param>
        /// <param name="token">The token.</param>
        /// <returns>The task representing the open settings action.</returns>
        protected abstract Task OpenSettings( ConnectIqItemViewModel itemVm, CancellationToken token );

        /// <summary>
        /// Removes the item from list async.
        /// </summary>
        /// <param name="itemVm">The item vm.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The task representing the remove task.</returns>
        protected abstract Task RemoveItemFromListAsync( ConnectIqItemViewModel itemVm, CancellationToken cancellationToken );

        /// <summary>
        /// Views the application in store.
        /// </summary>
        /// <param name="itemVm">The item vm.</param>
        protected abstract void ViewAppInStore( ConnectIqItemViewModel itemVm );
    }
}
