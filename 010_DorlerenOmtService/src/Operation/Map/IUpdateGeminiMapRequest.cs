/*
 * Request pairing a detailed device with a GeminiMapUpdate.
 */
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map.Gemini;

namespace Dorleren.Omt.Service.Operation.Map
{
  public interface IUpdateGeminiMapRequest
  {
    IDetailedDevice Device { get; }
    GeminiMapUpdate MapUpdate { get; }
  }
}
