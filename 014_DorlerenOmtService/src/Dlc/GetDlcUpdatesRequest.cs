/*
 * Cacheable request that names the device and locale to look up DLC updates for, plus a cache
 * level.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Dlc
{
   public class GetDlcUpdatesRequest : ICacheRequest
   {
      public IDevice Device { get; set; }
      public string Locale { get; set; }
      public RequestCacheLevel CacheLevel { get; set; }
   }
}
