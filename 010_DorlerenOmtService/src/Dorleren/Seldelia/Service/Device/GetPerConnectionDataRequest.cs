/*
 * Request carrying only the device to query.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    public class GetPerConnectionDataRequest
    {
        public IDevice Device { get; set; }
    }
}
