/*
 * Wraps the account that results from adding devices and serializes it through its private field.
 */
using System;
using System.Runtime.Serialization;


namespace Dorleren.Omt.Service.Account
{
    /// <summary>
    /// KnownType lets the interface-typed field serialize as Account.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Account))]
    public class AddDevicesToAccountResponse : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "Account")]
        private readonly IAccount m_account;

        public IAccount Account
        {
            get { return m_account; }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        public AddDevicesToAccountResponse(IAccount account)
        {
            // A null account is refused here, so a constructed response always holds one.
            if (account == null)
            {
                throw new ArgumentNullException("account");
            }

            m_account = account;
        }
    }
}
