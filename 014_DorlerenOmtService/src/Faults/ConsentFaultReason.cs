/*
 * Reasons for a consent fault: Unknown or Revoked.
 */
namespace Dorleren.Omt.Service.Faults
{
    public enum ConsentFaultReason
    {
        Unknown,
        Revoked,
    }
}
