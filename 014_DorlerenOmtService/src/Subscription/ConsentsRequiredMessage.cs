using Dorleren.Omt.Service.Consent;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Subscription
{
    // A subscription message indicating sync is blocked due to required Mandatory consents.
    // Sync actions should not begin until consuming device has acquired and verified the necessary consents.
    public class ConsentsRequiredMessage : IMessage
    {
        public uint UnitId { get; }
        public HashSet<ConsentType> NeededConsents { get; }

        public ConsentsRequiredMessage(uint unitId, HashSet<ConsentType> neededConsents)
        {
            UnitId = unitId;
            // The set is stored as passed, not copied, and null is not replaced with an empty set.
            NeededConsents = neededConsents;
        }
    }
}
