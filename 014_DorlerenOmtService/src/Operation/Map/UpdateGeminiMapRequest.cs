/*
 * Settable carrier for a Gemini map update request: the target device and the update to apply.
 */
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map.Gemini;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class UpdateGeminiMapRequest : IUpdateGeminiMapRequest
    {
        public IDetailedDevice Device { get; set; }
        public GeminiMapUpdate MapUpdate { get; set; }
    }
}
