using System;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public interface ICloseable
    {
        /// <summary>
        /// Gets raised when the view model needs to close.
        /// </summary>
        event EventHandler<RequestCloseEventArgs> RequestClose;
    }
}
