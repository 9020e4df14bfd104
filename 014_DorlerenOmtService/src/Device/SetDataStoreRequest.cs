/*
 * Mutable request carrying a device, a data store id and a store; nothing is validated here.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    public class SetDataStoreRequest
    {
        public IDevice Device { get; set; }
        public string DataStoreId { get; set; }
        public IDataStore DataStore { get; set; }
    }
}
