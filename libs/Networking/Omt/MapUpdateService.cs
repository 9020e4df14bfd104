using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DeviceXmlUtil;
using Networking.Omt.Dto.MapUpdateService;
using RestSharp;

namespace Networking.Omt
{
    /// <summary>
    /// Activation of a map update for the device that a device description (GDXML) describes.
    /// </summary>
    public interface IMapUpdateService
    {
        /// <summary>
        /// Asks for the unlocks of the map update and the part numbers given; answers the
        /// service's JSON as it came.
        /// </summary>
        Task<string> ActivateMapUpdate(MapUpdateInfo mapUpdateInfo, List<string> partNumbers);
    }

    public class MapUpdateService : OmtClient, IMapUpdateService
    {
        private readonly Func<XmlDevice> _device;

        public MapUpdateService(ClientInfo clientInfo, Func<XmlDevice> device)
            : base(clientInfo)
        {
            _device = device;
        }

        public async Task<string> ActivateMapUpdate(MapUpdateInfo mapUpdateInfo, List<string> partNumbers)
        {
            var device = _device();
            var response = await SendAsync(Method.Post, $"map-update-service/units/{device.Id}/activations",
                new { mapUpdateInfo, partNumbers, deviceXml = device.ToString() }, null).ConfigureAwait(false);
            return response.Content;
        }
    }
}
