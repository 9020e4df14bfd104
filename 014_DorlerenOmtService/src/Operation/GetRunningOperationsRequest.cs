/*
 * Request object holding one operation token and no other state.
 */
namespace Dorleren.Omt.Service.Operation
{
    public class GetRunningOperationsRequest
    {
        public OperationToken Token { get; set; }
    }
}
