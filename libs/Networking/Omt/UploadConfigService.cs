/*
 * Reads a unit's upload settings with one GET under the unit's path, sent with that unit's Connect
 * sign-in.
 */
using System;
using System.Threading.Tasks;
using Networking.Omt.Dto.UploadConfigService;

namespace Networking.Omt
{
    /// <summary>
    /// Which of a unit's files are uploaded, and where.
    /// </summary>
    public interface IUploadConfigService
    {
        Task<UnitUploadSettings> GetUnitUploadSettingsAsync(string clientId, Guid deviceClientId, bool useCache);
    }

    public class UploadConfigService : OmtClient, IUploadConfigService
    {
        public UploadConfigService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        /// <summary>
        /// Each argument becomes a query parameter: the Guid as its standard hyphenated text and
        /// useCache as true or false. A null clientId is left out.
        /// </summary>
        public Task<UnitUploadSettings> GetUnitUploadSettingsAsync(string clientId, Guid deviceClientId, bool useCache) =>
            GetAsync<UnitUploadSettings>($"upload-config-service/units/{UnitId}/settings", ("clientId", clientId), ("deviceClientId", deviceClientId), ("useCache", useCache));
    }
}
