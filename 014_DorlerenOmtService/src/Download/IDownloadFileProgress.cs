/*
 * Progress of one file transfer: bytes transferred, file size, rate, and completion and working
 * checks.
 */
namespace Dorleren.Omt.Service.Download
{
    public interface IDownloadFileProgress
    {
        long Transferred { get; }
        long FileSize { get; }
        double Rate { get; }

        bool IsComplete();

        bool IsWorking();
    }
}
