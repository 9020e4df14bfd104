/*
 * Holds the volume and operation token used to continue a Gemini map update.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
    public class ContinueGeminiUpdateMapRequest : IContinueUpdateGeminiMapRequest
    {
        public string Volume { get; set; }
        public OperationToken Token { get; set; }
    }
}
