/*
 * Clients of the IT services that send a bearer token fixed when the client is built. AppServices
 * and AccountProcessService take the Connect token for a unit, and CustomerBusinessService takes
 * the IT token for a customer. A missing sign-in gives a null token rather than an error. Calls
 * that return lists turn a null response into an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Networking.ITServices.Dto;
using Networking.ITServices.Dto.ConnectIq;

namespace Networking.ITServices
{
    /// <summary>
    /// Base of the clients of the maker's IT services (LegacyOverrides.ItServicesBaseUrl).
    /// </summary>
    public abstract class ITServicesClient : ServiceClient
    {
        /// <summary>
        /// Captured once in the constructor, so a token refreshed later in the auth provider is not
        /// seen by an existing instance.
        /// </summary>
        private readonly string _accessToken;

        protected ITServicesClient(ClientInfo clientInfo, string accessToken)
            : base(LegacyOverrides.ItServicesBaseUrl, clientInfo)
        {
            _accessToken = accessToken;
        }

        protected override string AccessToken => _accessToken;
    }

    /// <summary>
    /// The Connect IQ apps of a unit: those queued for it, installing and removing them, and
    /// their store images.
    /// </summary>
    public interface IAppServices
    {
        Task<IEnumerable<IqItemResponse>> GetConnectIqItemsAsync();

        Task<IqAppResult[]> InstallAppsAsync(IEnumerable<IqAppRequest> apps);

        Task<IqAppResult[]> RemoveInstalledAppsAsync(IEnumerable<System.Guid> appIds);

        Task<IEnumerable<AppStoreImage>> GetAppStoreImages(IEnumerable<System.Guid> appIds);
    }

    public class AppServices : ITServicesClient, IAppServices
    {
        private readonly UnitId _unitId;

        /// <summary>
        /// GetConnectAuth may return null, and `?.` then passes a null token to the base.
        /// </summary>
        public AppServices(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider.GetConnectAuth(unitId)?.AccessToken)
        {
            _unitId = unitId;
        }

        /// <summary>
        /// A null response becomes an empty list, so callers need no null check; a null _unitId
        /// interpolates as empty, giving "connect-iq/units//apps".
        /// </summary>
        public async Task<IEnumerable<IqItemResponse>> GetConnectIqItemsAsync() =>
            await GetAsync<List<IqItemResponse>>($"connect-iq/units/{_unitId}/apps").ConfigureAwait(false) ?? new List<IqItemResponse>();

        /// <summary>
        /// ToArray runs the sequence once before the request, so a lazy query is not enumerated
        /// again during serialization. Unlike the list calls, a null response is returned as null.
        /// </summary>
        public Task<IqAppResult[]> InstallAppsAsync(IEnumerable<IqAppRequest> apps) =>
            PostAsync<IqAppResult[]>($"connect-iq/units/{_unitId}/installs", apps.ToArray());

        public Task<IqAppResult[]> RemoveInstalledAppsAsync(IEnumerable<System.Guid> appIds) =>
            PostAsync<IqAppResult[]>($"connect-iq/units/{_unitId}/removals", appIds.ToArray());

        /// <summary>
        /// Images are posted by app id, without a unit; a null response becomes an empty list.
        /// </summary>
        public async Task<IEnumerable<AppStoreImage>> GetAppStoreImages(IEnumerable<System.Guid> appIds) =>
            await PostAsync<List<AppStoreImage>>("connect-iq/app-images", appIds.ToArray()).ConfigureAwait(false) ?? new List<AppStoreImage>();
    }

    /// <summary>
    /// The signed-in customer's account details.
    /// </summary>
    public interface ICustomerBusinessService
    {
        Task<Customer> GetCustomerAsync();
    }

    public class CustomerBusinessService : ITServicesClient, ICustomerBusinessService
    {
        public CustomerBusinessService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, CustomerGuid customerGuid = null)
            : base(clientInfo, authDataProvider.GetITAuth(customerGuid)?.AccessToken)
        {
        }

        public Task<Customer> GetCustomerAsync() => GetAsync<Customer>("customer-service/customer");
    }

    /// <summary>
    /// Checks the password of the unit's Connect account, giving a short-lived token for it.
    /// </summary>
    public interface IAccountProcessService
    {
        Task<string> CheckPasswordAsync(string password);
    }

    public class AccountProcessService : ITServicesClient, IAccountProcessService
    {
        public AccountProcessService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider.GetConnectAuth(unitId)?.AccessToken)
        {
        }

        /// <summary>
        /// The password goes in a POST body; with no response, `?.` returns null instead of a
        /// token.
        /// </summary>
        public async Task<string> CheckPasswordAsync(string password) =>
            (await PostAsync<PasswordCheckResponse>("account-process-service/password-check", new { password }).ConfigureAwait(false))?.Token;

        /// <summary>
        /// Only the Token field of the response is read; other fields are ignored.
        /// </summary>
        private class PasswordCheckResponse
        {
            public string Token { get; set; }
        }
    }
}
