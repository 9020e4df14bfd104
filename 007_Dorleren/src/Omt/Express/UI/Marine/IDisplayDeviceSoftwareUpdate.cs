/*
 * Display data pairing a label and a name with the DeviceSoftwareUpdate it describes.
 */
using Networking.Omt.Dto.DeviceSoftware;

namespace Dorleren.Omt.Express.UI.Marine
{
    public interface IDisplayDeviceSoftwareUpdate
    {
        string DisplayLabel { get; }
        string DisplayName { get; }
        DeviceSoftwareUpdate DeviceSoftwareUpdate { get; }
    }
}
