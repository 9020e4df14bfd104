using Dorleren.Seldelia.Device.DataTypes;

namespace Dorleren.Seldelia.Service.Device
{
    /// <summary>
    /// Device defaults to null and is not checked here.
    /// </summary>
    public class GetPerConnectionDataRequest
    {
        public IDevice Device { get; set; }
    }
}
