/*
 * Severity levels for a progress status display: normal, warning, or alert.
 */
namespace Dorleren.Omt.Express.UI.Controls
{
    public enum ProgressStatusState
    {
        Normal,
        Warning,
        Alert,
    }
}
