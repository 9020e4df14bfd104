/*
 * WCF service contract for the account store: look up one or all accounts, add or replace an
 * account, remove one by customer id, and add or remove device unit ids. Customer ids arrive as a
 * CustomerGuid in single lookups but as strings in the other operations.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ServiceModel;
using Networking;

namespace Dorleren.Omt.Service.Account
{
    [ServiceContract]
    public interface IAccountService
    {
        [OperationContract]
        Task<IAccount> GetAccountAsync(CustomerGuid customerGuid);
        [OperationContract]
        Task<List<IAccount>> GetAllAccountsAsync();
        [OperationContract]
        Task<List<IAccount>> AddAccountAsync(IAccount request);
        [OperationContract]
        Task RemoveAccountAsync(string customerGuid);
        [OperationContract]
        Task<IAccount> AddDevicesToAccountAsync(string customerGuid, List<uint> unitIds);
        [OperationContract]
        Task<IAccount> RemoveDeviceFromAccountAsync(string customerGuid, uint unitId);
    }
}
