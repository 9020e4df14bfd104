using System.Collections.Generic;
using Networking.Omt.Dto.Gemini;

namespace Dorleren.Omt.Service.Operation.Map
{
    /// <summary>
    /// Map sections to activate together with the unit information they are activated for.
    /// </summary>
    public class GeminiActivationRequest
    {
        public List<GeminiMapSectionIdentifier> MapImages { get; set; }
        public FullUnitInfo UnitInfo { get; set; }
    }
}
