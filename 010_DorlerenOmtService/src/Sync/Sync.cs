/*
 * Models sync requests and the fault payloads a sync can report. The upload and download faults
 * each keep a copied list of string keys paired with an error (a download error or an HTTP status
 * code), along with a partial-failure flag. The true-up and active-tracker faults each carry a
 * single value. None of these types carry data contract attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Util.Net.OAuth;

namespace Dorleren.Omt.Service.Sync
{
    /// <summary>
    /// Represents a sync request blackout.
    /// </summary>
    public class SyncBlackoutRequest
    {
        /// <summary>
        /// The device to blackout.
        /// </summary>
        public IDevice Device { get; set; }

        /// <summary>
        /// Whether blackout should be activated or deactivated.
        /// </summary>
        public bool ShouldBlackout { get; set; }

        /// <summary>
        /// The duration of the blackout.
        /// </summary>
        public TimeSpan BlackoutDuration { get; set; }
    }

    public class SyncDownloadFault
    {
        /// <summary>
        /// A list of pairs rather than a dictionary, so the same key may appear more than once and
        /// insertion order is kept.
        /// </summary>
        private readonly List<KeyValuePair<string, DownloadError>> m_failedFiles;
        private readonly bool m_isPartialFailure;

        public IReadOnlyList<KeyValuePair<string, DownloadError>> FailedFiles
        {
            get { return m_failedFiles.AsReadOnly(); }
        }

        public bool IsPartialFailure
        {
            get { return m_isPartialFailure; }
        }

        public SyncDownloadFault(IEnumerable<KeyValuePair<string, DownloadError>> failedFiles, bool isPartialFailure)
        {
            // Null means no failed files, and the pairs are copied, so two entries passed with
            // isPartialFailure true give FailedFiles.Count 2 and IsPartialFailure true, unaffected
            // by later changes to the source.
            failedFiles = failedFiles ?? Enumerable.Empty<KeyValuePair<string, DownloadError>>();
            m_failedFiles = failedFiles.ToList();
            m_isPartialFailure = isPartialFailure;
        }
    }

    public class SyncTrueUpFault
    {
        private readonly TrueUpErrorType m_trueUpError;

        public TrueUpErrorType TrueUpError
        {
            get { return m_trueUpError; }
        }

        public SyncTrueUpFault(TrueUpErrorType trueUpErrorType)
        {
            m_trueUpError = trueUpErrorType;
        }
    }

    public class ActiveTrackerConflictFault
    {
        /// <summary>
        /// Stored as long, while OperationToken.UnitId is uint; any uint fits in a long without
        /// loss.
        /// </summary>
        private readonly long m_unitId;

        public long UnitId
        {
            get { return m_unitId; }
        }

        public ActiveTrackerConflictFault(long unitId)
        {
            m_unitId = unitId;
        }
    }

    public class SyncUploadFault
    {
        /// <summary>
        /// Same layout as SyncDownloadFault, with an HTTP status code in place of a download error
        /// for each entry.
        /// </summary>
        private readonly List<KeyValuePair<string, HttpStatusCode>> m_failedFiles;
        private readonly bool m_isPartialFailure;

        public IReadOnlyList<KeyValuePair<string, HttpStatusCode>> FailedFiles
        {
            get { return m_failedFiles.AsReadOnly(); }
        }

        public bool IsPartialFailure
        {
            get { return m_isPartialFailure; }
        }

        public SyncUploadFault(IEnumerable<KeyValuePair<string, HttpStatusCode>> failedFiles, bool isPartialFailure)
        {
            // Null counts as no failures, and the pairs are copied into a new list.
            failedFiles = failedFiles ?? Enumerable.Empty<KeyValuePair<string, HttpStatusCode>>();
            m_failedFiles = failedFiles.ToList();
            m_isPartialFailure = isPartialFailure;
        }
    }

    public class SyncDeviceRequest
    {
        /// <summary>
        /// Takes a detailed device, unlike SyncBlackoutRequest, which accepts any IDevice.
        /// </summary>
        public IDetailedDevice Device { get; set; }
        public bool ShouldAutoSync { get; set; }
        public OAuthData OAuth { get; set; }
        public string Locale { get; set; }
        public bool SuppressActiveTrackerError { get; set; }
    }
}
