/*
 * Exception for a failed Connect IQ install or update, carrying why it failed and which apps were
 * affected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.ConnectIq
{
    public class IqInstallException : Exception
    {
        public IqInstallException(FailureReason failureReason, IEnumerable<string> failedIqApps, bool isUpdate)
        {
            Reason = failureReason;
            IsUpdate = isUpdate;
            // A null list becomes empty, and ToList copies the sequence, so later changes by the
            // caller don't show here.
            FailedIqApps = (failedIqApps ?? Enumerable.Empty<string>()).ToList();
        }

        public enum FailureReason
        {
            Space = 0,
            Slots = 1
        }

        public FailureReason Reason { get; }
        public IReadOnlyList<string> FailedIqApps { get; }
        public bool IsUpdate { get; }
    }
}
