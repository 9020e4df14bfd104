/*
 * Mutable request carrying only a device; Device is not checked for null.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    public class WhenSdAttachedRequest
    {
        public IDevice Device { get; set; }
    }
}
