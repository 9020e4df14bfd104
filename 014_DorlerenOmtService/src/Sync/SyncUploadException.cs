/*
 * Exception listing failed uploads keyed by string, each with an HTTP status and a fault type,
 * plus a flag for partial failure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Dorleren.Omt.Service.Sync
{
	public struct SyncUploadFaultInfo
	{
		public HttpStatusCode StatusCode;
		public SyncUploadFaultInfoType FaultType;

		/// <summary>
		/// If the fault type is left out, it is recorded as Unspecified.
		/// </summary>
		public SyncUploadFaultInfo(HttpStatusCode httpStatusCode, SyncUploadFaultInfoType syncUploadFaultInfoType = SyncUploadFaultInfoType.Unspecified)
		{
			StatusCode = httpStatusCode;
			FaultType = syncUploadFaultInfoType;
		}
	}

	public class SyncUploadException : System.Exception
	{
		public SyncUploadException(
			IEnumerable<KeyValuePair<string, SyncUploadFaultInfo>> failedFiles,
			bool isPartialFailure)
		{
			// Null becomes an empty list; the sequence is copied once, so the exception keeps a
			// fixed snapshot.
			FailedFiles = (failedFiles ?? Enumerable.Empty<KeyValuePair<string, SyncUploadFaultInfo>>()).ToList();
			IsPartialFailure = isPartialFailure;
		}

	public IReadOnlyList<KeyValuePair<string, SyncUploadFaultInfo>> FailedFiles { get; }
	public bool IsPartialFailure { get; }
	}
}
