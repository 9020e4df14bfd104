/*
 * Immutable response holding a detailed device. A null device throws ArgumentNullException, so
 * Device is never null after construction.
 */
using System;

namespace Dorleren.Omt.Service.Device
{
    public class ReadDeviceResponse
    {
        private readonly IDetailedDevice m_device;

        public IDetailedDevice Device
        {
            get { return m_device; }
        }

        public ReadDeviceResponse(IDetailedDevice device)
        {
            if (device == null)
                throw new ArgumentNullException("device");
            m_device = device;
        }
    }
}
