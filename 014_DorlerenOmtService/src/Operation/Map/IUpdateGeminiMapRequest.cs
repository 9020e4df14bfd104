/*
 * Input to a Gemini map update: the target device and the update.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
	using Device;
	using Update.Map.Gemini;

	public interface IUpdateGeminiMapRequest
	{
		IDetailedDevice Device { get; }
		GeminiMapUpdate MapUpdate { get; }
	}
}
