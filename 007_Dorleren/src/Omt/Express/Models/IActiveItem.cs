using System;
using Dorleren.Omt.Service.Account;

namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Encapsulates a tuple of the currently active device and the currently active account. This is used especially when storing data for updates.
    /// </summary>
    public interface IActiveItem
    {
        /// <summary>
        /// Gets the currently active device
        /// </summary>
        IClientDevice Device { get; }

        /// <summary>
        /// Gets the currently active account
        /// </summary>
        IAccount Account { get; }

        /// <summary>
        /// Event Args will contain the newly set <see cref="Device"/>.
        /// </summary>
        event EventHandler<IClientDevice> ActiveDeviceUpdated;

        /// <summary>
        /// Event Args will contain the newly set <see cref="Account"/>.
        /// </summary>
        event EventHandler<IAccount> ActiveAccountUpdated;
    }
}
