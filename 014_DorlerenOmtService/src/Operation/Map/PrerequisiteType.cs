/*
 * Kinds of prerequisite a map install can raise, such as SdTooSmall or LockedSd.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
	public enum PrerequisiteType
	{
		SmallerRegion,
		RemoveFiles,
		RemoveMedia,
		ConfirmInternal,
		ConfirmSd,
		InsertSd,
		InvalidSdSize,
		SdTooSmall,
		SdTooLarge,
		LockedSd
	}
}
