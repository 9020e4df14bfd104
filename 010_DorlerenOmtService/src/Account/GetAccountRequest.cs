using System.Runtime.Serialization;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Account
{
    /// <summary>
    /// Whether to return the Account, List&lt;Account&gt;
    /// How to Identify the Account. 
    /// </summary>
    [DataContract]
    public class GetAccountRequest : IExtensibleDataObject
    {
        /// <summary>
        /// CacheLevel, customer id and list id travel in this order on the wire. Changing a Name or
        /// Order changes the contract.
        /// </summary>
        [DataMember(Order = 0, Name = "CacheLevel")]
        public RequestCacheLevel CacheLevel
        {
            get;
            set;
        }

        [DataMember(Order = 1, Name = "CustomerGuid")]
        public string CustomerGuid
        {
            get;
            set;
        }

        [DataMember(Order = 2, Name = "AccountListId")]
        public string AccountListId
        {
            get;
            set;
        }

        /// <summary>
        /// Extensible Data Object (currently unimplemented)
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
    }
}
