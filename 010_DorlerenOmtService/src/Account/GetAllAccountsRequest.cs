using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Account
{
    /// <summary>
    /// Request all the accounts currently stored on the device.
    /// </summary>
    public class GetAllAccountsRequest
    {
        /// <summary>
        /// The settable properties have no defaults. CacheLevel takes the enum's zero value when
        /// not set.
        /// </summary>
        public RequestCacheLevel CacheLevel
        {
            get;
            set;
        }

        public string AccountListId
        {
            get;
            set;
        }
    }
}
