/*
 * States of the add-device help page; DeviceSearchFailed marks a failed device search.
 */
namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public enum AddDeviceHelpState
    {
        Default,
        DeviceSearchFailed
    }
}
