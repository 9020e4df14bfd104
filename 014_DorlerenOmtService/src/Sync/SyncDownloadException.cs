/*
 * Exception listing per-file download errors keyed by string, plus flags for partial failure and
 * blocked install; Message stays at the default.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Sync
{
	public class SyncDownloadException : Exception
	{
		public SyncDownloadException(IEnumerable<KeyValuePair<string, DownloadError>> failedFiles,
			bool isPartialFailure, bool isBlockedInstall)
		{
			// A null list becomes empty, and the input is copied once, so later changes to the
			// caller's sequence are not seen.
			FailedFiles = (failedFiles ?? Enumerable.Empty<KeyValuePair<string, DownloadError>>()).ToList();
			IsPartialFailure = isPartialFailure;
			IsBlockedInstall = isBlockedInstall;
		}

		public IReadOnlyList<KeyValuePair<string, DownloadError>> FailedFiles { get; }
		public bool IsPartialFailure { get; }
		public bool IsBlockedInstall { get; }
	}
}
