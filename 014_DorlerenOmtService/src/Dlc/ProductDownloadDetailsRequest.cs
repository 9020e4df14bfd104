/*
 * Cacheable request that names the device, the locale and the part numbers whose download details
 * are wanted, plus the cache level.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Utility;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Dlc
{
   public class ProductDownloadDetailsRequest : ICacheRequest
   {
      public IDevice Device { get; set; }
      public string Locale { get; set; }
      public IEnumerable<string> PartNumbers { get; set; }
      public RequestCacheLevel CacheLevel { get; set; }
   }
}
