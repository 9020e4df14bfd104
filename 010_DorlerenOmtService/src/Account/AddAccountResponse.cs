/*
 * Returns the accounts after an add as a read-only view over a private list, which the data
 * contract serializes directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Account
{
    /// <summary>
    /// KnownType lets the IAccount entries serialize as Account.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Account))]
    public class AddAccountResponse : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "Accounts")]
        private readonly List<IAccount> m_accounts;

        public IReadOnlyList<IAccount> Accounts
        {
            get { return m_accounts.AsReadOnly(); }
        }

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        public AddAccountResponse(IEnumerable<IAccount> accounts)
        {
            // A null argument gives an empty list, so Accounts is never null once this constructor
            // has run.
            m_accounts = accounts?.ToList() ?? Enumerable.Empty<IAccount>().ToList();
        }
    }
}
