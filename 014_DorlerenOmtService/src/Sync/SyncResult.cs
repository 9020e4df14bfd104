/*
 * Result holding an optional sync error; the generic form adds an exception as details, and both
 * can be built only inside this assembly.
 */
using System;

namespace Dorleren.Omt.Service.Sync
{
	public class SyncResult
	{
		internal SyncResult(SyncError? error)
		{
			Error = error;
		}

		public SyncError? Error { get; }
	}

	public class SyncResult<T> : SyncResult where T : Exception
	{
		internal SyncResult(SyncError? error, T details) : base(error)
		{
			Details = details;
		}

		public T Details { get; }
	}
}
