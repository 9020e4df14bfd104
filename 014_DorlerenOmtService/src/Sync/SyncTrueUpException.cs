/*
 * Exception carrying only a true-up error type; its Message stays at the default.
 */
using System;

namespace Dorleren.Omt.Service.Sync
{
	public class SyncTrueUpException : Exception
	{
		public SyncTrueUpException(TrueUpErrorType trueUpErrorType)
		{
			TrueUpError = trueUpErrorType;
		}

		public TrueUpErrorType TrueUpError { get; }
	}
}
