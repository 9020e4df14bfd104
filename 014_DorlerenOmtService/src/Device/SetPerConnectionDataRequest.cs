/*
 * Mutable request pairing a device with a data store; neither is checked.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    public class SetPerConnectionDataRequest
    {
        public IDevice Device { get; set; }
        public IDataStore DataStore { get; set; }
    }
}
