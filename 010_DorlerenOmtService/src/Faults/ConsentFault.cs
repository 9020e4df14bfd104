/*
 * Immutable fault carrying a single consent-fault reason, set once in the constructor.
 */
namespace Dorleren.Omt.Service.Faults
{
    public class ConsentFault
    {
        public ConsentFaultReason ConsentFaultReason { get; }

        public ConsentFault(ConsentFaultReason consentFaultReason)
        {
            ConsentFaultReason = consentFaultReason;
        }
    }
}
