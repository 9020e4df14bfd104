using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Account
{
    ///<summary>
    ///     This is the response of call to remove an account from the account service. One
    ///     and only one account should be returned if the operation was successful.
    ///     If the account is already not in the account list then there shouldn't be any changes,
    ///     but the method call should still be successful (also return the correct status).
    ///     If an exception was thrown, it explains why the operation is unsuccessful.
    ///</summary>
    [DataContract()]
    [KnownType(typeof(Account))]
    public class RemoveAccountResponse : IExtensibleDataObject
    {
        /// <summary>
        /// The private field is the serialized member, under the name Accounts; the property only
        /// wraps it in a read-only view.
        /// </summary>
        [DataMember(Order = 0, Name = "Accounts")]
        private readonly List<IAccount> m_accounts;
        public IReadOnlyList<IAccount> Accounts
        {
            get { return m_accounts.AsReadOnly(); }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        public RemoveAccountResponse(IEnumerable<IAccount> accounts)
        {
            // A null sequence becomes an empty list. The input is copied, so later changes by the
            // caller do not show here.
            m_accounts = accounts?.ToList() ?? Enumerable.Empty<IAccount>().ToList();
        }
    }
}
