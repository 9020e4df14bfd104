/*
 * Plain holder pairing a device with the computer map update to apply to it, with no checks.
 */
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.Map.Computer
{
    public class UpdateComputerMapRequest
    {
        public IDetailedDevice Device { get; set; }
        public IComputerMapUpdate Update { get; set; }
    }
}
