/*
 * Exception that carries only a numeric unit id; its Message stays at the default.
 */
using System;

namespace Dorleren.Omt.Service.Sync
{
	public class ActiveTrackerConflictException : Exception
	{
		public ActiveTrackerConflictException(long unitId)
		{
			UnitId = unitId;
		}

		public long UnitId { get; }
	}
}
