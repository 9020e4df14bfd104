/*
 * Mutable holder for continuing a Gemini map update: a volume and the operation's token.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
    public class ContinueGeminiUpdateMapRequest : IContinueUpdateGeminiMapRequest
    {
        public string Volume { get; set; }
        public OperationToken Token { get; set; }
    }
}
