/*
 * Immutable response wrapping one detailed device; the constructor stores whatever is passed, null
 * included.
 */
namespace Dorleren.Omt.Service.Device
{
    public class GetDetailedDeviceResponse
    {
        private readonly IDetailedDevice m_device;

        public IDetailedDevice Device => m_device;

        public GetDetailedDeviceResponse(IDetailedDevice device)
        {
            m_device = device;
        }
    }
}
