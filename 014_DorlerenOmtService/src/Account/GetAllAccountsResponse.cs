using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Account
{
    ///<summary>
    ///     This is the response to the GetAllAccounts call. The account service
    ///     should return every account in the persisted account list.
    ///     If an exception was thrown, it explains why the operation is unsuccessful.
    ///</summary>
    public class GetAllAccountsResponse
    {
        private readonly List<IAccount> m_accounts;
        public IReadOnlyList<IAccount> Accounts
        {
            get { return m_accounts.AsReadOnly(); }
        }

        public GetAllAccountsResponse(IEnumerable<IAccount> accounts)
        {
            // Copies the input and turns null into an empty list, so Accounts is never null and
            // callers need no null check.
            m_accounts = accounts?.ToList() ?? Enumerable.Empty<IAccount>().ToList();
        }
    }
}
