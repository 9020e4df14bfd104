/*
 * Combinable bit flags; None is zero and means no barrier.
 */
namespace Dorleren.Omt.Service.Operation.Progress
{
	using System;

	[Flags]
	public enum Barriers
	{
		None = 0,
		WaitingForDeviceAntSearch = 1,
	}
}
