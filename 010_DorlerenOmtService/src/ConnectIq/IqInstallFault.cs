using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.ConnectIq
{
    /// <summary>
    /// Describes an app install that failed, with the reason, the apps involved and whether it was
    /// part of an update.
    /// </summary>
    public class IqInstallFault
    {

        /// <summary>
        /// The two causes distinguish running out of storage from running out of application slots.
        /// </summary>
        public enum FailureReason
        {
            /// Device space full
            Space,

            /// Application slots are full
            Slots
        }

        private readonly FailureReason m_failureReason;

        private readonly List<string> m_failedIqApps;

        private readonly bool m_isUpdate;

        public FailureReason Reason
        {
            get { return m_failureReason; }
        }

        /// Files that did not install
        public IReadOnlyList<string> FailedIqApps
        {
            get { return m_failedIqApps.AsReadOnly(); }
        }

        public bool IsUpdate
        {
            get { return m_isUpdate; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IqInstallFault"/> class.
        /// </summary>
        /// <param name="failureReason">Faillure reason</param>
        /// <param name="failedIqApps">Failed IQ apps</param>
        /// <param name="isUpdate">Flag indicating whether the installation was performed as part of an update operation</param>
        public IqInstallFault(FailureReason failureReason, IEnumerable<string> failedIqApps, bool isUpdate)
        {
            m_failureReason = failureReason;
            m_isUpdate = isUpdate;
            // A null list becomes empty and any other sequence is copied, so FailedIqApps is never
            // null.
            failedIqApps = failedIqApps ?? Enumerable.Empty<string>();
            m_failedIqApps = failedIqApps.ToList();
        }
    }
}
