/*
 * Pairs a list of Gemini map section identifiers to activate with full unit information.
 */
using System.Collections.Generic;
using Networking.Omt.Dto.Gemini;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class GeminiActivationRequest
    {
        public List<GeminiMapSectionIdentifier> MapImages { get; set; }
        public FullUnitInfo UnitInfo { get; set; }
    }
}
