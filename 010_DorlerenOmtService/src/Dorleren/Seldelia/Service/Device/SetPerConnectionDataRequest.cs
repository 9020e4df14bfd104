using Dorleren.Seldelia.Device.DataTypes;

namespace Dorleren.Seldelia.Service.Device
{
    /// <summary>
    /// Both properties default to null and are not checked here.
    /// </summary>
    public class SetPerConnectionDataRequest
    {
        public IDevice Device { get; set; }
        public IDataStore DataStore { get; set; }
    }
}
