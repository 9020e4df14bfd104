/*
 * Projected transport volume state for a Gemini update: space, lock flag, removable files with
 * their total size, and script deletions.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
	using System.Collections.Generic;

	public interface IGeminiProjection
	{
		long TransportVolumeFreeSpace { get; }
		long TransportVolumeCapacity { get; }
		bool IsTransportLocked { get; }

		IEnumerable<string> RemovableFilesOnTransportVolume { get; }
		long SizeOfRemovableFilesOnTransportVolume { get; }

		IEnumerable<string> ScriptDeleteFiles { get; }
	}
}
