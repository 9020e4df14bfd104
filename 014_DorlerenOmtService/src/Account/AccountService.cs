/*
 * Keeps a list of accounts in a file named account_list.xml under the data directory and serves
 * lookups, upserts, removals and device edits on it. Every public method takes the single-slot
 * semaphore, reads the whole list from disk through the serializer, changes it in memory and
 * writes it back. This makes calls run one at a time even though one instance serves concurrent
 * requests. The private read and write helpers take no lock and expect the caller to hold the
 * semaphore. Adding or removing an account publishes a message on the subscription service after
 * the file is written, and removal also deletes the customer's auth entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Subscription;
using Networking;

namespace Dorleren.Omt.Service.Account
{
    /// <summary>
    /// A single instance takes concurrent calls, so the semaphore below is what keeps file reads
    /// and writes from interleaving.
    /// </summary>
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    public class AccountService : IAccountService
    {
        private readonly ISerializationHelper m_serializer;
        private readonly ISubService m_subService;
        private readonly string m_dataDirectory;
        private readonly IAuthManager m_authManager;
        /// <summary>
        /// A count of one makes this an async lock around each read-modify-write of the accounts
        /// file.
        /// </summary>
        private readonly SemaphoreSlim m_accountListSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Passed to every serializer call alongside the lists of IAccount, naming the concrete
        /// Account type.
        /// </summary>
        private readonly List<Type> m_knownTypes = new List<Type> { typeof(Account) };

        internal string AccountsListLocation => System.IO.Path.Combine(m_dataDirectory, "account_list.xml");

        public AccountService(ISerializationHelper serializer, ISubService subService, string dataDirectory, IAuthManager authManager)
        {
            if (serializer == null)
            {
                throw new ArgumentNullException(nameof(serializer));
            }

            if (subService == null)
            {
                throw new ArgumentNullException(nameof(subService));
            }

            // Whitespace-only paths are rejected too, since the directory is combined into
            // AccountsListLocation.
            if (string.IsNullOrWhiteSpace(dataDirectory))
            {
                throw new ArgumentException("dataDirectory can not be empty");
            }

            m_serializer = serializer;
            m_subService = subService;
            m_dataDirectory = dataDirectory;
            m_authManager = authManager;
        }

        public async Task<IAccount> GetAccountAsync(CustomerGuid customerGuid)
        {
            try
            {
                await m_accountListSemaphore.WaitAsync();
                // Matches on the Guid's default string form (lowercase, hyphenated) with an
                // ordinal comparison, so stored CustomerGuid strings must use that same form.
                // Returns null when nothing matches.
                return (await ReadAccountListAsync()).FirstOrDefault(x => x.CustomerGuid == customerGuid.Guid.ToString());
            }
            finally
            {
                m_accountListSemaphore.Release();
            }
        }

        public async Task<List<IAccount>> GetAllAccountsAsync()
        {
            try
            {
                await m_accountListSemaphore.WaitAsync();
                return await ReadAccountListAsync();
            }
            finally
            {
                m_accountListSemaphore.Release();
            }
        }

        public async Task<List<IAccount>> AddAccountAsync(IAccount account)
        {
            try
            {
                await m_accountListSemaphore.WaitAsync();
                var accountList = await ReadAccountListAsync();

                // Upsert: an entry with the same CustomerGuid is dropped and the new one appended,
                // so a replaced account moves to the end of the list.
                var existingAccount = accountList.FirstOrDefault(x => x.CustomerGuid == account.CustomerGuid);
                if (existingAccount != null)
                {
                    accountList.Remove(existingAccount);
                }
                
                accountList.Add(account);
                var updatedList = await WriteAccountListAsync(accountList);
                // Published only after the write succeeds, and for replacements as well as new
                // accounts.
                m_subService.Publish(new AccountAddedMessage(account));
                return updatedList;
            }
            finally
            {
                m_accountListSemaphore.Release();
            }
        }

        public async Task RemoveAccountAsync(string customerGuid)
        {
            try
            {
                await m_accountListSemaphore.WaitAsync();
                var accountList = await ReadAccountListAsync();

                var accountToRemove = accountList.FirstOrDefault(x => x.CustomerGuid == customerGuid);
                if (accountToRemove == null)
                {
                    throw new InvalidOperationException($"No account with Customer Guid: {customerGuid}");
                }

                // Order of steps: the file is written first, then the auth entry is deleted, then
                // subscribers are told. The Guid constructor throws if the string does not parse,
                // and by then the file is already written.
                accountList.Remove(accountToRemove);
                accountList = await WriteAccountListAsync(accountList);
                m_authManager.DeleteAuth(new CustomerGuid(new Guid(customerGuid)));
                m_subService.Publish(new AccountRemovedMessage(customerGuid));
            }
            finally
            {
                m_accountListSemaphore.Release();
            }
        }

        public async Task<IAccount> AddDevicesToAccountAsync(string customerGuid, List<uint> unitIds)
        {
            try
            {
                await m_accountListSemaphore.WaitAsync();
                var accountList = await ReadAccountListAsync();
                var account = accountList.FirstOrDefault(x => x.CustomerGuid == customerGuid);
                if (account == null)
                {
                    throw new InvalidOperationException($"No account with Customer Guid: {customerGuid}");
                }

                var devices = account.Devices.ToList();
                // Except drops ids already on the account and duplicates in the input. For
                // example, devices [1,2] with unitIds [2,3,3] gives [3], so the account becomes
                // [1,2,3].
                var unitsToAdd = unitIds.Except(devices).ToList();
                // With nothing new, there is no write and the stored account is returned as is.
                if (!unitsToAdd.Any())
                {
                    return account;
                }

                devices.AddRange(unitsToAdd);
                var newAccount = UpdateAccountWithDevices(account, devices);
                // No message is published for device changes, unlike account add and remove.
                await WriteAccountToListAsync(newAccount, accountList);
                return newAccount;
            }
            finally
            {
                m_accountListSemaphore.Release();
            }
        }

        public async Task<IAccount> RemoveDeviceFromAccountAsync(string customerGuid, uint unitId)
        {
            try
            {
                await m_accountListSemaphore.WaitAsync();
                var accountList = await ReadAccountListAsync();
                var account = accountList.FirstOrDefault(x => x.CustomerGuid == customerGuid);
                if (account == null)
                {
                    throw new InvalidOperationException($"No account with Customer Guid: {customerGuid}");
                }

                var devices = account.Devices.ToList();
                // List.Remove drops only the first occurrence and does nothing if the id is
                // absent, yet the file is still rewritten in that case.
                devices.Remove(unitId);
                var newAccount = UpdateAccountWithDevices(account, devices);
                await WriteAccountToListAsync(newAccount, accountList);
                return newAccount;
            }
            finally
            {
                m_accountListSemaphore.Release();
            }
        }

        /// <summary>
        /// Replaces the entry with the account's CustomerGuid and saves the whole list, so the
        /// caller must already hold the semaphore. If no entry matches, Remove(null) removes
        /// nothing and the account is simply appended.
        /// </summary>
        private async Task<IAccount> WriteAccountToListAsync(IAccount account, List<IAccount> accountList)
        {
            var existingAccount = accountList.FirstOrDefault(x => x.CustomerGuid == account.CustomerGuid);
            accountList.Remove(existingAccount);
            accountList.Add(account);
            await WriteAccountListAsync(accountList);
            return account;
        }

        private Task<List<IAccount>> ReadAccountListAsync()
        {
            // Runs the synchronous serializer on the thread pool. The file holds key/value pairs
            // of named account lists, and only the Marine entry is read. A failed read and a
            // missing Marine key (a default pair with a null Value) both yield an empty list.
            return Task.Run(()=> 
                m_serializer.TryDeserialize(AccountsListLocation, out List<KeyValuePair<string, List<IAccount>>> accountLists,
                        m_knownTypes)
                    ? accountLists.FirstOrDefault(x => x.Key == "Marine").Value ?? new List<IAccount>()
                    : new List<IAccount>());
        }

        private Task<List<IAccount>> WriteAccountListAsync(IEnumerable<IAccount> accounts)
        {
            return Task.Run(() =>
            {
                // Re-reads the file so entries under other keys are kept. If the read fails it
                // starts from an empty collection, and only Marine is saved.
                if (!m_serializer.TryDeserialize(AccountsListLocation, out List<KeyValuePair<string, List<IAccount>>> accountLists, m_knownTypes))
                {
                    accountLists = new List<KeyValuePair<string, List<IAccount>>>();
                }

                var accountListToWrite = new KeyValuePair<string, List<IAccount>>("Marine", accounts.ToList());
                // RemoveAll followed by Add leaves exactly one Marine entry, placed last.
                accountLists.RemoveAll(x => x.Key == "Marine");
                accountLists.Add(accountListToWrite);
                m_serializer.Serialize(accountLists, AccountsListLocation, m_knownTypes);
                // Returns the materialized copy that was serialized, not the caller's sequence.
                return accountListToWrite.Value;
            });
        }

        /// <summary>
        /// IAccount has no setters, so a new Account is built that copies the other fields and
        /// takes the new device list.
        /// </summary>
        private static Account UpdateAccountWithDevices(IAccount account, List<uint> devices)
        {
            return new Account(account.CustomerGuid, devices, account.VesselName, account.Country);
        }
    }
}
