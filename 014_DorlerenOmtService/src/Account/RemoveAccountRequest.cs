/*
 * Data contract naming the customer whose account is removed and the account list. Either member
 * may be missing when it deserializes.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Account
{
    [DataContract()]
    public class RemoveAccountRequest : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "CustomerGuid", IsRequired = false)]
        public string CustomerGuid { get; set; }

        [DataMember(Order = 1, Name = "AccountListId", IsRequired = false)]
        public string AccountListId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
