/*
 * Mutable request carrying a device and a data store id, with no validation.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    public class GetDataStoreRequest
    {
        public IDevice Device { get; set; }

        public string DataStoreId { get; set; }
    }
}
