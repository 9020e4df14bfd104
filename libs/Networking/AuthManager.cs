/*
 * Holds the Connect, device-identity and IT sign-ins in three concurrent dictionaries. The
 * IAuthManager side writes them and the service clients read them through IAuthDataProvider, so a
 * client sees a sign-in as soon as it is added. Adding under an existing key replaces the earlier
 * entry, and a reader gets null rather than an exception for a missing entry.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Networking.Auth;
using Networking.Connect.Dto.UserProfileService;

namespace Networking
{
    /// <summary>
    /// Reads the sign-ins that the clients send.
    /// </summary>
    public interface IAuthDataProvider
    {
        bool HasConnectAuth(UnitId unitId);

        ConnectAuth GetConnectAuth(UnitId unitId);

        ConnectAccount GetConnectAccount(UnitId unitId);

        DIAuth GetDIAuth(UnitId unitId);

        ITAuth GetITAuth(CustomerGuid customerGuid);
    }

    /// <summary>
    /// Keeps the sign-ins of units and customer accounts.
    /// </summary>
    public interface IAuthManager
    {
        void AddNewAuth(UnitId unitId, ConnectAuth auth, ConnectAccount account);

        void AddAuth(UnitId unitId, ITAuth auth);

        void AddAuth(UnitId unitId, DIAuth auth);

        void AddExistingAuth(ITAuth auth);

        void DeleteAuth(UnitId unitId);

        void DeleteAuth(CustomerGuid customerGuid);

        Task<bool> ValidateITAuth(CustomerGuid customerGuid);
    }

    /// <summary>
    /// The sign-ins of this session, held in memory; none until a ticket exchange adds one.
    /// </summary>
    public class AuthManager : IAuthManager, IAuthDataProvider
    {
        /// <summary>
        /// A unit's Connect sign-in and account are stored as one pair, so both are replaced or
        /// removed together.
        /// </summary>
        private readonly ConcurrentDictionary<UnitId, (ConnectAuth Auth, ConnectAccount Account)> _connectAuths = new ConcurrentDictionary<UnitId, (ConnectAuth, ConnectAccount)>();
        private readonly ConcurrentDictionary<UnitId, DIAuth> _diAuths = new ConcurrentDictionary<UnitId, DIAuth>();
        /// <summary>
        /// Keyed by the raw Guid from ITAuth.CustomerId, and lookups unwrap CustomerGuid.Guid to
        /// match. With no entry, ValidateITAuth's null ExpiresAt compares as false.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ITAuth> _itAuths = new ConcurrentDictionary<Guid, ITAuth>();

        public void AddNewAuth(UnitId unitId, ConnectAuth auth, ConnectAccount account) => _connectAuths[unitId] = (auth, account);

        public void AddAuth(UnitId unitId, ITAuth auth) => AddExistingAuth(auth);

        public void AddAuth(UnitId unitId, DIAuth auth) => _diAuths[unitId] = auth;

        public void AddExistingAuth(ITAuth auth) => _itAuths[auth.CustomerId] = auth;

        /// <summary>
        /// Removes the unit's Connect and device-identity entries but leaves the IT sign-ins, which
        /// are keyed by customer. TryRemove does nothing when the key is absent.
        /// </summary>
        public void DeleteAuth(UnitId unitId)
        {
            _connectAuths.TryRemove(unitId, out _);
            _diAuths.TryRemove(unitId, out _);
        }

        public void DeleteAuth(CustomerGuid customerGuid) => _itAuths.TryRemove(customerGuid.Guid, out _);

        /// <summary>
        /// True while the customer has a sign-in that has not expired.
        /// </summary>
        public Task<bool> ValidateITAuth(CustomerGuid customerGuid) =>
            Task.FromResult(GetITAuth(customerGuid)?.ExpiresAt > DateTime.UtcNow);

        /// <summary>
        /// The null check comes first because ConcurrentDictionary throws ArgumentNullException for
        /// a null key, so a null unit reads as having no sign-in.
        /// </summary>
        public bool HasConnectAuth(UnitId unitId) => unitId != null && _connectAuths.ContainsKey(unitId);

        public ConnectAuth GetConnectAuth(UnitId unitId) => unitId != null && _connectAuths.TryGetValue(unitId, out var entry) ? entry.Auth : null;

        public ConnectAccount GetConnectAccount(UnitId unitId) => unitId != null && _connectAuths.TryGetValue(unitId, out var entry) ? entry.Account : null;

        public DIAuth GetDIAuth(UnitId unitId) => unitId != null && _diAuths.TryGetValue(unitId, out var auth) ? auth : null;

        /// <summary>
        /// CustomerGuid is a class, so the null check keeps the .Guid read from throwing.
        /// </summary>
        public ITAuth GetITAuth(CustomerGuid customerGuid) => customerGuid != null && _itAuths.TryGetValue(customerGuid.Guid, out var auth) ? auth : null;
    }
}
