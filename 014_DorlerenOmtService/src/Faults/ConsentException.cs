/*
 * An exception carrying a ConsentFaultReason, fixed at construction; the base message stays the
 * default.
 */
using System;

namespace Dorleren.Omt.Service.Faults
{
    public class ConsentException : Exception
    {
        public ConsentException(ConsentFaultReason consentFaultReason)
        {
            ConsentFaultReason = consentFaultReason;
        }

        public ConsentFaultReason ConsentFaultReason { get; }
    }
}
