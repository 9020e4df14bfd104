namespace Dorleren.Omt.Express.UI.Notification
{
    public enum NotificationPriorityLevel
    {
        /// <summary>
        /// normal: Eviction when list gets full starts with LOWEST timestamp (This is the represents a prod notification)
        /// </summary>
        Normal,

        /// <summary>
        /// high = Eviction when list gets full starts with HIGHEST timestamp (This is for qa demonstration)
        /// </summary>
        High
    }
}
