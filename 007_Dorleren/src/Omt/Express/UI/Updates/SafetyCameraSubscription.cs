/*
 * Immutable record of one safety-camera subscription for the UI: optional activation and
 * expiration times, name and part number, a trial flag, a unit id and a lifecycle status. The
 * constructor stores each argument unchanged and checks none of them.
 */
using System;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class SafetyCameraSubscription
    {
        /// <summary>
        /// Unspecified is the first member, so it is the enum's default value.
        /// </summary>
        public enum Status
        {
            Unspecified,
            Unknown,
            NotActivated,
            Active,
            Expired,
            Deleted
        }

        /// <summary>
        /// Nullable and stored as passed. The constructor neither converts to UTC nor checks
        /// DateTime.Kind, so callers must supply UTC values.
        /// </summary>
        public DateTime? ActivationDateTimeUtc { get; }
        public DateTime? ExpirationDateTimeUtc { get; }
        public string Name { get; }
        public string PartNumber { get; }
        public bool IsTrial { get; }
        public Status SubStatus { get; }
        public long UnitId { get; }

        public SafetyCameraSubscription(DateTime? activationDate, DateTime? expirationDate, string name, string partNumber, bool isTrial, long unitId, Status subStatus)
        {
            ActivationDateTimeUtc = activationDate;
            ExpirationDateTimeUtc = expirationDate;
            Name = name;
            PartNumber = partNumber;
            IsTrial = isTrial;
            UnitId = unitId;
            this.SubStatus = subStatus;
        }
    }
}
