/*
 * Input for the marine software update flow: a required device software update response and an
 * optional XML device.
 */
using DeviceXmlUtil;
using Networking.Omt.Dto.DeviceSoftware;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    public class MarineSwUpdateWizardRequest
    {
        public required DeviceSoftwareUpdateResponse DeviceSwUpdateResponse { get; init; }
        public XmlDevice XmlDevice { get; init; }
    }
}
