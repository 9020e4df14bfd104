using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map.Gemini;

namespace Dorleren.Omt.Service.Operation.Map
{
    /// <summary>
    /// Settable request pairing a device with the Gemini map update to apply to it.
    /// </summary>
    public class UpdateGeminiMapRequest : IUpdateGeminiMapRequest
    {
        /// <summary>
        /// Device to prepare
        /// </summary>
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// MapUpdate for update.
        /// </summary>
        public GeminiMapUpdate MapUpdate { get; set; }
    }
}
