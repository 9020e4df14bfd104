/*
 * Download error kinds; NotCompatible is zero and so the default.
 */
namespace Dorleren.Omt.Service.Sync
{
	public enum DownloadError
	{
		NotCompatible,
		TransferError,
		ProtectedCiqApp
	}
}
