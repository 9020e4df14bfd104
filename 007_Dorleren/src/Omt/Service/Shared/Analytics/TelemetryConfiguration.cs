/*
 * Plain settings bag for the TelemetryClient constructor, which rejects a blank UserId,
 * InstrumentationKey, ComponentName or ComponentVersion and reads IsDebug to choose developer mode
 * and skip timed flushing.
 */
namespace Dorleren.Omt.Service.Shared.Analytics
{
    public class TelemetryConfiguration
    {
        public string UserId { get; set; }
        public string SessionId { get; set; }
        public string InstrumentationKey { get; set; }
        public string Language { get; set; }
        public string ComponentName { get; set; }
        public string ComponentVersion { get; set; }
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }
        public bool IsDebug { get; set; }
    }
}
