/*
 * Data contract asking for one customer's account. The cache level and the account list id may
 * both be left out of a message.
 */
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Account
{
    [DataContract()]
    public class GetAccountRequest : IExtensibleDataObject
    {
        /// <summary>
        /// Optional, so a message without it still deserializes.
        /// </summary>
        [DataMember(Order = 0, Name = "CacheLevel", IsRequired = false)]
        public RequestCacheLevel CacheLevel { get; set; }

        [DataMember(Order = 1, Name = "CustomerGuid")]
        public string CustomerGuid { get; set; }

        [DataMember(Order = 2, Name = "AccountListId", IsRequired = false)]
        public string AccountListId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
