using System.Collections.Generic;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Request object for getting GMA content for a list of GMA’s
    /// </summary>
    public class GmaContentRequest : ICacheRequest
    {
        public IEnumerable<string> Gmas { get; set; }
        public string Locale { get; set; }
        /// <summary>
        /// Gmas has no default and stays null unless set.
        /// </summary>
        public RequestCacheLevel CacheLevel { get; set; }
    }
}
