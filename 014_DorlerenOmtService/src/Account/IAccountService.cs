using System.Collections.Generic;
using System.Threading.Tasks;
using Networking;

namespace Dorleren.Omt.Service.Account
{
    /// <summary>
    /// Account CRUD over the local file. Operations on a missing account throw
    /// InvalidOperationException.
    /// </summary>
    public interface IAccountService
    {
        Task<IAccount> GetAccountAsync(CustomerGuid customerGuid);
        Task<List<IAccount>> GetAllAccountsAsync();
        Task<List<IAccount>> AddAccountAsync(IAccount request);
        Task RemoveAccountAsync(string customerGuid);
        Task<IAccount> AddDevicesToAccountAsync(string customerGuid, List<uint> unitIds);
        Task<IAccount> RemoveDeviceFromAccountAsync(string customerGuid, uint unitId);
    }
}
