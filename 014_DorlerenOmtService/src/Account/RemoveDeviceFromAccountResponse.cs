/*
 * Wraps the one account returned after a device is removed. The account is serialized through a
 * private field, so callers can read it but never replace it.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Account
{
    [DataContract]
    [KnownType(typeof(Account))]
    public class RemoveDeviceFromAccountResponse : IExtensibleDataObject
    {
        /// <summary>
        /// The serializer writes this field directly and does not run the constructor.
        /// </summary>
        [DataMember(Order = 0, Name = "Account")]
        private readonly IAccount m_account;
        public IAccount Account
        {
            get { return m_account; }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// A null account is refused here, so any instance built in code has an account.
        /// </summary>
        public RemoveDeviceFromAccountResponse(IAccount account)
        {
            if (account == null)
            {
                throw new ArgumentNullException("account");
            }

            m_account = account;
        }
    }
}
