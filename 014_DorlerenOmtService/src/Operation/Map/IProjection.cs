/*
 * Projected storage picture for a map install on a device. It covers free space and SD capacity
 * limits, removable files per location as lists and as size maps, map content sizes, existing
 * software updates and locales.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
	using System.Collections.Generic;
	using Dorleren.Omt.Device.DataTypes;
	using Language;
	using Update.Map;
	using Update.Software;

	public interface IProjection
	{
		long InternalFree { get; }
		bool IsSdPresent { get; }
		long SdFree { get; }
		long TotalSdSize { get; }
		long MinSdCapacity { get; }
		long MaxSdCapacity { get; }
		long SizeOfRemovableInternalFiles { get; }
		long SizeOfRemovableSdFiles { get; }
		long TotalSizeOfMapContent { get; }
		long SizeOfMapImage { get; }
		long SizeOfMapAdditions { get; }

		DeviceDataType InternalMapDataType { get; }
		string InternalMapFileName { get; }

		bool HasInstalledToSdPreviously { get; }
		IReadOnlyList<string> RemovableInternalFiles { get; }
		/// <summary>
		/// Unlike the read-only lists, these dictionaries can be changed through the interface.
		/// </summary>
		Dictionary<string, long> RemovableInternalFilesDictionary { get; }
		IReadOnlyList<string> RemovableSdFiles { get; }
		Dictionary<string, long> RemovableSdFilesDictionary { get; }

		IMapContent MapContent { get; }
		IReadOnlyList<ISoftwareUpdate> ExistingSoftwareUpdates { get; }

		Locales Locales { get; }
	}
}
