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
        public GhsAccountService(UnitId unitId, ClientInfo clientInfo, IAuthDataProvider authDataProvider)
            : base(unitId, clientInfo, authDataProvider)
        {
        }

        public Task<AccountStatus> GetAccountStatusAsync() => GetAsync<AccountStatus>("ghs-service/account/status");
    }
}
