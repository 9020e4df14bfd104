/*
 * Four download states; Unknown is zero and so the default value.
 */
namespace Dorleren.Omt.Service.Download
{
  public enum DownloadStatus
  {
    Unknown,
    Valid,
    DownloadInProgress,
    Invalid
  }
}
