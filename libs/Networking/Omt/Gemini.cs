using System.Collections.Generic;
using System.Threading.Tasks;
using Networking.Omt.Dto.Gemini;

namespace Networking.Omt
{
    /// <summary>
    /// The map sections offered to a Gemini device, and the activation of those installed on it.
    /// </summary>
    public interface IGemini
    {
        /// <summary>
        /// The sections offered for the device that the device description (GDXML) describes, in
        /// the locale given.
        /// </summary>
        Task<GetUpdatesResponse> GetUpdatesAsync(string deviceXml, string locale);

        Task<GeminiActivationResponse> ActivateAsync(IEnumerable<GeminiMapSectionIdentifier> sections);
    }

    public class Gemini : OmtClient, IGemini
    {
        public Gemini(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        public Task<GetUpdatesResponse> GetUpdatesAsync(string deviceXml, string locale) =>
            PostAsync<GetUpdatesResponse>($"gemini-service/units/{UnitId}/updates", new { deviceXml, locale });

        public Task<GeminiActivationResponse> ActivateAsync(IEnumerable<GeminiMapSectionIdentifier> sections) =>
            PostAsync<GeminiActivationResponse>($"gemini-service/units/{UnitId}/activations", sections);
    }
}
