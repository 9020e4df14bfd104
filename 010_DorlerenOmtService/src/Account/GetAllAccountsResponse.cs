using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Account
{
    /// <summary>
    /// Response that contains a list of IAccounts that are all currently stored in the device.
    /// </summary>
    public class GetAllAccountsResponse
    {
        private readonly List<IAccount> m_accounts;

        public IReadOnlyList<IAccount> Accounts
        {
            get { return m_accounts.AsReadOnly(); }
        }

        /// <summary>
        /// Copies the sequence, and a null argument gives an empty list, so Accounts is never null.
        /// </summary>
        public GetAllAccountsResponse(IEnumerable<IAccount> accounts)
        {
            m_accounts = accounts?.ToList() ?? Enumerable.Empty<IAccount>().ToList();
        }
    }
}
