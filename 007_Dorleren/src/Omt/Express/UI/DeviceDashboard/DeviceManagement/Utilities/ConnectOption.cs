/*
 * Three named options, Keep, Remove and Retire, for a connected device.
 */
namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    public enum ConnectOption
    {
        Keep,
        Remove,
        Retire,
    }
}
