/*
 * Data contract carrying one account to add and an optional account list id. KnownType lets the
 * IAccount member deserialize as Account.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Account
{
    [DataContract()]
    [KnownType(typeof(Account))]
    public class AddAccountRequest : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "Account")]
        public IAccount Account { get; set; }

        [DataMember(Order = 1, Name = "AccountListId", IsRequired = false)]
        public string AccountListId { get; set; }

        /// <summary>
        /// Keeps elements this contract does not know so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
