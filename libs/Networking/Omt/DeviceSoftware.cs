/*
 * Fetches software update lists from the OMT service, either the bulk marine set or the updates
 * for one unit's part number and software version.
 */
using System.Threading.Tasks;
using Networking.Omt.Dto.DeviceSoftware;

namespace Networking.Omt
{
    /// <summary>
    /// Software updates: the bulk marine software, and the updates that a unit's part number and
    /// software version have.
    /// </summary>
    public interface IDeviceSoftware
    {
        Task<DeviceSoftwareUpdateResponse> GetMarineSoftwareUpdateAsync();

        Task<DeviceSoftwareUpdateResponse> GetDeviceSoftwareUpdatesAsync(UnitId unitId, string partNumber, string softwareVersion);
    }

    public class DeviceSoftware : OmtClient, IDeviceSoftware
    {
        public DeviceSoftware(ClientInfo clientInfo)
            : base(clientInfo)
        {
        }

        public Task<DeviceSoftwareUpdateResponse> GetMarineSoftwareUpdateAsync() =>
            GetAsync<DeviceSoftwareUpdateResponse>("device-software/marine");

        /// <summary>
        /// The unit id goes into the path and the other two values into the query; a null unitId
        /// interpolates as empty, giving "device-software/units//updates".
        /// </summary>
        public Task<DeviceSoftwareUpdateResponse> GetDeviceSoftwareUpdatesAsync(UnitId unitId, string partNumber, string softwareVersion) =>
            GetAsync<DeviceSoftwareUpdateResponse>($"device-software/units/{unitId}/updates", ("partNumber", partNumber), ("softwareVersion", softwareVersion));
    }
}
