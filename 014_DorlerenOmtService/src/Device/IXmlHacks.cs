namespace Dorleren.Omt.Service.Device
{
    using System.Threading.Tasks;
    using DeviceXmlUtil;

    /// <summary>
    /// Repairs a device XML that the unit service reports as needing repair.
    /// </summary>
    public interface IXmlHacks
    {
        Task<XmlDevice> GetRepairedDeviceXmlAsync(XmlDevice deviceXml);
    }
}
