using System.Collections.Generic;
using System.Threading.Tasks;
using Networking.Omt.Dto.Gemini;

namespace Networking.Omt
{
    /// <summary>
    /// Activation of the map sections installed on a Gemini device.
    /// </summary>
    public interface IGemini
    {
        Task<GeminiActivationResponse> ActivateAsync(IEnumerable<GeminiMapSectionIdentifier> sections);
    }

    public class Gemini : OmtClient, IGemini
    {
        public Gemini(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        public Task<GeminiActivationResponse> ActivateAsync(IEnumerable<GeminiMapSectionIdentifier> sections) =>
            PostAsync<GeminiActivationResponse>($"gemini-service/units/{UnitId}/activations", sections);
    }
}
