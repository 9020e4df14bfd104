namespace Dorleren.Omt.Service.Notifications
{
  /// <summary>
  /// UnitId is a uint and defaults to 0. Ignore it unless Type is Unit. LinkText and LinkUrl are
  /// separate strings, so either may be set without the other.
  /// </summary>
  public interface INotification
  {
    /// <summary>
    /// The type of notification
    /// </summary>
    NotificationType Type { get; }

    /// <summary>
    /// The priority of the notification
    /// </summary>
    NotificationLevel Level { get; }
    
    /// <summary>
    /// The short version that relate to this notification
    /// </summary>
    string Title { get; }

    /// <summary>
    /// The details to convey
    /// </summary>
    string Message { get; }

    /// <summary>
    /// Id of unit this subscription relates to (valid only for type Unit)
    /// </summary>
    uint UnitId { get; }

    /// <summary>
    /// Text to display in linking to the referenced content.
    /// </summary>
    string LinkText { get; }

    /// <summary>
    /// Link to the referenced content.
    /// </summary>
    string LinkUrl { get; }
  }
}
