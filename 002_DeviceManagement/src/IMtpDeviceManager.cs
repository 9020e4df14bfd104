using System;
using System.Threading.Tasks;
using DeviceManagement.Mtp;

namespace DeviceManagement
{  
    /// <summary>
    /// Interface to provide direct MTP specified behavoir
    /// </summary>
    public interface IMtpDeviceManager
    {
        /// <summary>
        /// Determines if the mtp device is set with the given guid
        /// </summary>
        /// <param name="dorlerenGuid">Guid that the device is being checked against.</param>
        /// <param name="option">Whether the device's guid should be updated or validated.</param>
        /// <returns></returns>
        Task<GuidMatchStatus> GuidMatchCheck(Guid dorlerenGuid, GuidExchangeOption option);
    }
}
