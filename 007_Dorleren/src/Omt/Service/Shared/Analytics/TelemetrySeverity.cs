/*
 * Severity levels for handled exceptions, from most to least severe.
 */
namespace Dorleren.Omt.Service.Shared.Analytics
{
    public enum TelemetrySeverity
    {
        Critical,
        Error,
        Warning,
        Information,
        Verbose
    }
}
