/*
 * Read-only progress of one file transfer: transferred amount, file size, rate and state.
 */
namespace Dorleren.Omt.Service.Download
{
  public interface IDownloadFileProgress
  {
    bool IsComplete();
    bool IsWorking();
    long Transferred { get; }
    long FileSize { get; }
    double Rate { get; }
  }
}
