using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DeviceXmlUtil;
using Networking.Omt.Dto.MapUpdateService;
using RestSharp;

namespace Networking.Omt
{
    /// <summary>
    /// The map updates of the device that a device description (GDXML) describes, and their activation.
    /// </summary>
    public interface IMapUpdateService
    {
        /// <summary>
        /// The map updates that the device has, named in the locale given.
        /// </summary>
        Task<MapUpdatesResponse> GetMapUpdatesAsync(string locale);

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

        public Task<MapUpdatesResponse> GetMapUpdatesAsync(string locale)
        {
            var device = _device();
            return PostAsync<MapUpdatesResponse>($"map-update-service/units/{device.Id}/updates", new { locale, deviceXml = device.ToString() });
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
