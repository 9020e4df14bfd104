/*
 * Five badge states a hub item can show, from actions available to error.
 */
namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public enum HubItemBadge
    {
        ActionsAvailable,
        Success,
        InProgress,
        Warning,
        Error,
    }
}
