/*
 * Request object holding one operation token and no other state.
 */
namespace Dorleren.Omt.Service.Operation {
    public class OperationRequest {
        public OperationToken Token { get; set; }
    }
}
