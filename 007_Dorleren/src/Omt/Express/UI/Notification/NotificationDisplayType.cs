namespace Dorleren.Omt.Express.UI.Notification
{
    //remember to keep this the same as WS.IO.Message.NotificationStatus
    public enum NotificationDisplayType
    {
        Alert = 0,
        Error = 1,
        Warning = 2,
        Success = 3,
        Info = 4,
        Cart = 5,
        Hidden = 6
    }
}
