/*
 * Base for consent rules: a subclass names its ConsentType, and Run asks the consent service for
 * that type's state and maps it to a Result. Subclasses add their own checks before calling base
 * Run, and may override only the result given for expired consent.
 */
using System;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Consent
{
    public abstract class ConsentRule : IConsentRule
    {
        private readonly IConsentService m_consentService;

        public abstract ConsentType ConsentType { get; }

        protected virtual Result ResultWhenConsentStateIsExpired => Result.ConsentRequired;

        protected ConsentRule(IConsentService consentService)
        {
            m_consentService = consentService ?? throw new ArgumentNullException(nameof(consentService));
        }

        /// <summary>
        /// Member order matters: the rule manager takes the maximum value as the worst outcome, so
        /// NotApplicable ranks lowest and Exception highest.
        /// </summary>
        public enum Result
        {
            NotApplicable,
            Passed,
            Failed,
            ConsentRequired,
            ConsentUpdateRequired,
            AuthenticationRequired,
            Exception
        }

        public virtual async Task<Result> Run(ICapabilities capabilities)
        {
            var consentState = await m_consentService.GetConsentAsync(ConsentType, true);
            // A null state is reported as Exception rather than treated as missing consent.
            if (consentState == null)
            {
                return Result.Exception;
            }

            switch (consentState.Value)
            {
                case ConsentState.Granted:
                    return Result.Passed;
                case ConsentState.Expired:
                    return ResultWhenConsentStateIsExpired;
                case ConsentState.Revoked:
                case ConsentState.Unknown:
                    return Result.ConsentRequired;
                case ConsentState.RevokedNotDeleted:
                case ConsentState.RevokedAndDeleted:
                case ConsentState.DeletionConfirmed:
                case ConsentState.AccountSuspended:
                    return Result.Failed;
                default:
                    // Any state not listed throws, which the rule manager catches and reports as
                    // Exception.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
