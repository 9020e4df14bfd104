/*
 * Screen states for Wi-Fi management, covering missing connection or account, loading, and
 * access-point counts.
 */
namespace Dorleren.Omt.Express.UI.Wifi
{
    public enum ManageWifiState
    {
        Unknown,
        NotConnectedUsb,
        NotConnectedIndexScale,
        NoAccount,
        Loading,
        NoAccessPoints,
        HasDeletedAccessPoints,
        HasAccessPoints,
        HasMaximumAccessPoints,
    }
}
