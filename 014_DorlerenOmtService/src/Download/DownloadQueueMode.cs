/*
 * Names the two modes a download queue can run in.
 */
namespace Dorleren.Omt.Service.Download
{
    public enum DownloadQueueMode
    {
        Foreground,
        Background
    }
}
