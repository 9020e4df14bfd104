namespace Dorleren.Omt.Service.Device
{
    using System.Threading.Tasks;
    using DeviceXmlUtil;
    using Dorleren.Omt.Services.XmlHacksAsAService.Dto;
    using Networking;

    /// <summary>
    /// The client of the XML hacks service: the device XML is posted as a DeviceXml under the OMT base URL and the
    /// repaired XML that the service answers is read back.
    /// </summary>
    public class XmlHacksClient : ServiceClient, IXmlHacks
    {
        public XmlHacksClient(ClientInfo clientInfo) : base(LegacyOverrides.OmtBaseUrl, clientInfo)
        {
        }

        public async Task<XmlDevice> GetRepairedDeviceXmlAsync(XmlDevice deviceXml)
        {
            var repaired = await PostAsync<DeviceXml>("xmlhacks/repair", new DeviceXml { Content = deviceXml.ToString() }).ConfigureAwait(false);
            return Serializer.Deserialize(repaired.Content);
        }
    }
}
