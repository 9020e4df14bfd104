/*
 * Continuation data for a Gemini map update: a volume and a settable token.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
	public interface IContinueUpdateGeminiMapRequest
	{
		string Volume { get; }
		OperationToken Token { get; set; }
	}
}
