/*
 * Bundles a client device and a map update into one immutable request. The constructor sets both
 * values once and they are exposed read-only.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Update.Map.Gemini;

namespace Dorleren.Omt.Express.UI.Updates.Gemini
{
    public class GeminiUpdateWizardRequest
    {
        public GeminiUpdateWizardRequest(IClientDevice device, GeminiMapUpdate geminiMapUpdate)
        {
            Device = device;
            GeminiMapUpdate = geminiMapUpdate;
        }

        public IClientDevice Device { get; }
        public GeminiMapUpdate GeminiMapUpdate { get; }
    }
}
