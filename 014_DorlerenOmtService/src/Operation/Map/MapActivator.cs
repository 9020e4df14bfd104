/*
 * Asks the map update service to activate a map update and its additions for a device, and turns
 * the JSON reply into unlock records. The constructor checks the request's required parts.
 * ActivateAsync then gathers part numbers, parses the device XML and calls the service through the
 * supplied factory. It builds one unlock for the map plus one per usable file unlock. The second
 * element of the returned pair is null on every path.
 */
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Service.Shared.Map;
using System.Collections;
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Service.Operation.Dlc;
using DeviceXmlUtil;
using Serializer = DeviceXmlUtil.Serializer;
using NLog;
using Networking.Omt;
using Networking.Omt.Dto.MapUpdateService;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class MapActivator : IContentActivator
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Factory that builds the service from a supplier of the parsed device; it is invoked once
        /// per ActivateAsync call.
        /// </summary>
        private readonly Func<Func<XmlDevice>, IMapUpdateService> m_mapUpdateService;
        private readonly Request m_request;

        public class Request
        {
            /// <summary>
            /// Required.
            /// </summary>
            public IMapUpdate MapUpdate { get; set; }

            /// <summary>
            /// Required.
            /// </summary>
            public IDevice Device { get; set; }

            /// <summary>
            /// Required.
            /// </summary>
            public string MapPartNumber { get; set; }

            /// <summary>
            /// Optional.
            /// </summary>
            public IEnumerable<string> AdditionsPartNumbers { get; set; }
        }

        /// <summary>
        /// AdditionsPartNumbers is the only request member allowed to be null; an empty
        /// MapPartNumber passes because only null is checked.
        /// </summary>
        public MapActivator(Func<Func<XmlDevice>, IMapUpdateService> mapUpdateService, Request request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            if (request.MapUpdate == null)
            {
                throw new ArgumentException("request.MapUpdate can not be null");
            }
            if (request.Device == null)
            {
                throw new ArgumentException("request.Device can not be null");
            }
            if (request.MapPartNumber == null)
            {
                throw new ArgumentException("request.MapPartNumber can not be null");
            }
            m_mapUpdateService = mapUpdateService ?? throw new ArgumentNullException(nameof(mapUpdateService));
            m_request = request;
        }

        public async Task<(List<Unlock>, List<EmbeddedUnlock>)> ActivateAsync()
        {
            // ToList makes a new list, so adding the map part number last does not touch the
            // caller's sequence; with no additions the service receives just the map part number.
            var partNumbers = (m_request.AdditionsPartNumbers?.ToList() ?? new List<string>());
            partNumbers.Add(m_request.MapPartNumber);
            var mapUpdateInfo = m_request.MapUpdate.ToMapUpdateInfo();
            // The device XML is parsed afresh from its UTF-8 bytes on every call.
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(m_request.Device.DeviceXml)))
            {
                var xmlDevice = Serializer.Deserialize(stream);
                var result = await m_mapUpdateService(() => xmlDevice).ActivateMapUpdate(mapUpdateInfo, partNumbers);
                // Type names in the JSON are ignored, and deserialization errors go to the shared
                // handler in DefaultJsonSerializerSettings.
                var activation = JsonConvert.DeserializeObject<ActivateMapUpdateResponse>(result, new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.None,
                    Error = DefaultJsonSerializerSettings.ErrorHandler
                });
                var unlocks = new List<Unlock>();
                // && binds tighter than ||, so the reply counts as empty when it is null or has
                // neither a primary unlock nor a primary GMA; the result is then an empty list.
                if (activation == null || string.IsNullOrWhiteSpace(activation.PrimaryUnlock) && activation.PrimaryGma == null)
                {
                    Logger.Info($"Activation for map update {m_request.MapUpdate.DisplayName} returned no unlocks or GMAs.");
                    return (unlocks, null);
                }
                // Map unlock
                var mapUnlock = new Unlock(m_request.MapPartNumber, activation.PrimaryUnlock, activation.PrimaryGma);
                unlocks.Add(mapUnlock);
                // Additions unlocks
                foreach (var fileUnlock in activation.FileUnlocks ?? Enumerable.Empty<Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.FileUnlockInfo>())
                {
                    if (string.IsNullOrWhiteSpace(fileUnlock.PartNumber))
                    {
                        Logger.Warn($"Encountered malformed FileUnlockInfo for map update {m_request.MapUpdate.DisplayName}. Part number is empty. Skipping...");
                        continue;
                    }
                    if (string.IsNullOrWhiteSpace(fileUnlock.Unlock) && fileUnlock.Gma == null)
                    {
                        Logger.Warn($"Encountered malformed FileUnlockInfo for map update {m_request.MapUpdate.DisplayName}. Unlock and GMA are empty. Skipping...");
                        continue;
                    }
                    unlocks.Add(new Unlock(fileUnlock.PartNumber, fileUnlock.Unlock, fileUnlock.Gma));
                }
                return (unlocks, null);
            }
        }
    }

}
