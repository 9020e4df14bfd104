/*
 * How updates are installed: a single one, several, or through a sync the device starts.
 */
namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public enum UpdateInstallMode
    {
        InstallSingle,
        InstallMultiple,
        DeviceInitiatedSync
    }
}
