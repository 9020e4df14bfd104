/*
 * Download priority levels: High or Low.
 */
namespace Dorleren.Omt.Service.Download
{
    public enum DownloadPriority
    {
        High,
        Low
    }
}
