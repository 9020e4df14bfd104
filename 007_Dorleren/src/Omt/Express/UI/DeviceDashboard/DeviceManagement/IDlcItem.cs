/*
 * Minimal contract for a Dlc item, exposing only its name.
 */
namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public interface IDlcItem
    {
        string Name { get; }
    }
}
