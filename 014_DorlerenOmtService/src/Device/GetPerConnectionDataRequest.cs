/*
 * Mutable request that carries only a device; nothing checks it for null.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    public class GetPerConnectionDataRequest
    {
        public IDevice Device { get; set; }
    }
}
