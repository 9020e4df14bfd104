/*
 * Four notification kinds; INotification.UnitId is meaningful only when the type is Unit.
 */
namespace Dorleren.Omt.Service.Notifications
{
  public enum NotificationType
  {
    Unit,
    Application,
    Server,
    MapRelease
  }
}
