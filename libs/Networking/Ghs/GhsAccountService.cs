using System.Threading.Tasks;
using Networking.Ghs.Dto;

namespace Networking.Ghs
{
    /// <summary>
    /// Whether a unit's owner has an account with the maker's course service.
    /// </summary>
    public interface IAccountService
    {
        Task<AccountStatus> GetAccountStatusAsync();
    }

    public class GhsAccountService : Connect.ConnectClient, IAccountService
    {
        public GhsAccountService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        public Task<AccountStatus> GetAccountStatusAsync() => GetAsync<AccountStatus>("ghs-service/account/status");
    }
}
