using System.Collections.Generic;

namespace Dorleren.Omt.Service.Account
{
    public class RegisterDevicesToCustomerResponse
    {
        /// <summary>
        /// Dictionary of Unit IDs and their respective status codes
        /// </summary>
        private readonly IDictionary<long, RegisterDeviceStatusCode> m_deviceStatusCodes;

        /// <summary>
        /// Gets the dictionary of Unit IDs and their respective status codes
        /// </summary>
        public IDictionary<long, RegisterDeviceStatusCode> DeviceStatusCodes
        {
            get { return m_deviceStatusCodes; }
        }

        /// <summary>
        /// The dictionary is kept, not copied, so changes made through DeviceStatusCodes reach the
        /// caller's instance. A null argument gives an empty one.
        /// </summary>
        public RegisterDevicesToCustomerResponse(IDictionary<long, RegisterDeviceStatusCode> deviceStatusCodes)
        {
            m_deviceStatusCodes = deviceStatusCodes ?? new Dictionary<long, RegisterDeviceStatusCode>();
        }
    }
}
