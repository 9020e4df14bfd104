namespace Dorleren.Omt.Express.Util
{
    /// <summary>
    /// Formats a drive; the program registers it, and no screen calls it yet.
    /// </summary>
    public interface IDriveFormatter
    {
    }

    /// <summary>
    /// The drive formatter of Windows.
    /// </summary>
    public class WindowsDriveFormatter : IDriveFormatter
    {
    }
}
