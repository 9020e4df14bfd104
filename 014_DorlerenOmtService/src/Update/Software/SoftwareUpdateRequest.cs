/*
 * Holds the parameters of a software update lookup: the device, the wanted locale and how far
 * cached results may be reused.
 */
namespace Dorleren.Omt.Service.Update.Software
{
    using Dorleren.Omt.Device.DataTypes;
    using Dorleren.Omt.Service.Utility;

    public class SoftwareUpdateRequest
    {
        public IDevice Device { get; set; }
        public string Locale { get; set; }
        public RequestCacheLevel CacheLevel { get; set; }
    }
}
