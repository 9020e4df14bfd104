/*
 * Immutable response exposing one operation token that is fixed in the constructor.
 */
namespace Dorleren.Omt.Service.Operation {
    public class StartOperationResponse {
        public OperationToken Token => m_token;

        private readonly OperationToken m_token;

        public StartOperationResponse( OperationToken token ) {
            m_token = token;
        }
    }
}
