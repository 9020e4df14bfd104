/*
 * Plain request for every account, with a cache level and account list id.
 */
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Account
{
    public class GetAllAccountsRequest
    {
        public RequestCacheLevel CacheLevel { get; set; }

        public string AccountListId { get; set; }
    }
}
