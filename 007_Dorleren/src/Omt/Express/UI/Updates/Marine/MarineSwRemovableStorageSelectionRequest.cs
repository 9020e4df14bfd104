/*
 * Carries the device software update response to the removable-storage selection step.
 */
using Networking.Omt.Dto.DeviceSoftware;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    public class MarineSwRemovableStorageSelectionRequest
    {
        public DeviceSoftwareUpdateResponse DeviceSwUpdateResponse { get; set; }
    }
}
