/*
 * Outcome of a media transfer; Successful is zero, the default.
 */
namespace Dorleren.Omt.Service.Operation.Media
{
    public enum TransferResponseState
    {
        Successful,
        GenericFailure,
        StorageLimitFailure,
        Cancelled
    }
}
