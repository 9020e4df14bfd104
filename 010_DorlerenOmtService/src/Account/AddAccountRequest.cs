/*
 * Data contract that carries one account to add and the id of the account list it goes into;
 * KnownType lets the interface-typed Account member serialize as the concrete Account class.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Account
{
    [DataContract]
    [KnownType(typeof(Account))]
    public class AddAccountRequest : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "Account")]
        public IAccount Account
        {
            get;
            set;
        }

        [DataMember(Order = 1, Name = "AccountListId")]
        public string AccountListId
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
    }
}
