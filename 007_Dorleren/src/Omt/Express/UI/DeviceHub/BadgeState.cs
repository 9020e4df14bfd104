/*
 * Visual states a hub badge can show, from default to actions available.
 */
namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public enum BadgeState
    {
        Default,
        Success,
        Error,
        Locked,
        Syncing,
        Idle,
        InProgress,
        Warning,
        ActionsAvailable
    }
}
