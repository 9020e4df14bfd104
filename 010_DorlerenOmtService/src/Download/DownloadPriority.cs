/*
 * Two priority levels; High is zero, so default(DownloadPriority) is High.
 */
namespace Dorleren.Omt.Service.Download
{
    public enum DownloadPriority
    {
        High,
        Low
    }
}
