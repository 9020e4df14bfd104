/*
 * Mutable input for changing download settings; each property may be left null.
 */
namespace Dorleren.Omt.Service.Download
{
    public class DownloadSettingsRequest
    {
        public bool[][] Schedule { get; set; }
        public int? StartOfWeekOffset { get; set; }
        public string DownloadPath { get; set; }
    }
}
