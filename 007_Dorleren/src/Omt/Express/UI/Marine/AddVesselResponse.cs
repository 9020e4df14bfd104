using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Account;

namespace Dorleren.Omt.Express.UI.Marine
{
    /// <summary>
    /// Response object encapsulating missing FC and charts
    /// </summary>
    public class AddVesselResponse
    {
        /// <summary>
        /// Gets the Account.
        /// </summary>
        public IAccount Account { get; }

        /// <summary>
        /// Gets a list of registered devices (e.g. FC).
        /// </summary>
        public IReadOnlyList<uint> RegisteredDevices { get; }

        /// <summary>
        /// Gets a list of unregistered devices (e.g. FC).
        /// </summary>
        public IReadOnlyList<uint> UnregisteredDevices { get; }

        /// <summary>
        /// Gets a list of charts acquired after unregistered device refresh.
        /// </summary>
        public IReadOnlyList<string> RegisteredCharts { get; }

        /// <summary>
        /// Gets a list of unregistered charts.
        /// </summary>
        public IReadOnlyList<string> UnregisteredCharts { get; }

        /// <summary>
        /// Constructor to create instance of AddVesselResponse, with all parameters optional other than account
        /// </summary>
        /// <param name="account">the account.</param>
        /// <param name="registeredDevices">devices added to registered hardware list</param>
        /// <param name="unregisteredDevices">devices that didn't have hardware information in the application</param>
        /// <param name="registeredCharts">charts added to registered hardware list</param>
        /// <param name="unregisteredCharts">charts that didn't have marine chart update information from the servers</param>
        public AddVesselResponse(
            IAccount account,
            List<uint> registeredDevices,
            List<uint> unregisteredDevices,
            List<string> registeredCharts,
            List<string> unregisteredCharts)
        {
            // Account is the only required argument; every list may be null.
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }

            Account = account;
            // Null lists become empty read-only lists, so consumers never need null checks.
            // Non-null lists are wrapped, not copied, so later changes to the caller's list show
            // through.
            RegisteredDevices = registeredDevices?.AsReadOnly() ?? new List<uint>().AsReadOnly();
            UnregisteredDevices = unregisteredDevices?.AsReadOnly() ?? new List<uint>().AsReadOnly();
            RegisteredCharts = registeredCharts?.AsReadOnly() ?? new List<string>().AsReadOnly();
            UnregisteredCharts = unregisteredCharts?.AsReadOnly() ?? new List<string>().AsReadOnly();
        }
    }
}
